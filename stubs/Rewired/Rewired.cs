// Stand-in for the Rewired input library: player 0's buttons are the actions the host feeds for
// the current frame (down for exactly one frame; reading does not consume). No controllers.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Rewired
{
    public enum ControllerType { Joystick }

    public class Controller { }

    public class Joystick : Controller
    {
        public Guid hardwareTypeGuid;
    }

    public class Player
    {
        readonly HashSet<string> down = new HashSet<string>(), held = new HashSet<string>();
        public readonly ControllerHelper controllers = new ControllerHelper();

        public bool GetButtonDown(string action) { return down.Contains(action); }
        public bool GetButton(string action) { return held.Contains(action); }

        /// <summary>Host feed: an action goes down this frame and stays held until Release.</summary>
        public void Press(string action) { if (held.Add(action)) { down.Add(action); UnityEngine.Input.actionDown = true; } }
        public void Release(string action) { held.Remove(action); }
        internal void EndFrame() { down.Clear(); }

        public class ControllerHelper
        {
            public Controller GetController(ControllerType type, int id) { return null; }
        }
    }

    public class UserDataStore
    {
        public void Save() { }
        public void Load() { }
    }

    public static class ReInput
    {
        public static readonly PlayerHelper players = new PlayerHelper();
        public static readonly ControllerHelper controllers = new ControllerHelper();
        public static readonly UserDataStore userDataStore = new UserDataStore();

        public class PlayerHelper
        {
            readonly Player[] list = { new Player() };
            public Player GetPlayer(int id) { return id >= 0 && id < list.Length ? list[id] : null; }
            internal void EndFrame() { foreach (Player p in list) p.EndFrame(); }
        }

        public class ControllerHelper
        {
            public int joystickCount { get { return 0; } }
        }
    }

    public interface IControllerTemplateAxis { }
    public interface IControllerTemplate { }
}

namespace Rewired.UI.ControlMapper
{
    // The input library's rebinding window: opens, draws nothing.
    public class ControlMapper : UnityEngine.MonoBehaviour
    {
        bool open;
        public bool isOpen { get { return open; } }
        public void Open() { open = true; }
    }
}
