#pragma warning disable 0105
using UnityEngine;

namespace Rewired {
    /// <summary>
    /// A Joystick Controller Template for a Flight Pedals Set.
    /// </summary>
    public interface IFlightPedalsTemplate : IControllerTemplate {

        /// <summary>
        /// Left Pedal.
        /// </summary>
        IControllerTemplateAxis leftPedal { get; }

        /// <summary>
        /// Right Pedal.
        /// </summary>
        IControllerTemplateAxis rightPedal { get; }

        /// <summary>
        /// Slide.
        /// </summary>
        IControllerTemplateAxis slide { get; }
    }
}
