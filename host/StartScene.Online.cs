// The net menu's scene parts: NetClient's button box (a panel holding the modal and its five
// buttons, which Toggle shows and hides through the modal's parent) and the lobby with its ten
// tamer buttons, each showing a tamer's body.
using UnityEngine;

public static partial class StartScene
{
    static void Online(GameObject global)
    {
        NetClient net = global.GetComponent<NetClient>();
        GameObject panel = Obj("netMenuPanel", "Untagged", global.transform);
        panel.AddComponent<SpriteRenderer>();
        net.miscMenuButtonsModal = Part("miscMenuButtonsModal", panel.transform);
        net.miscMenuButtons = Parts("miscMenuButtons", 5, net.miscMenuButtonsModal.transform);
        net.battleMenu = Part("battleMenu", global.transform);
        net.tamerButtons = new GameObject[10];
        for (int i = 0; i < net.tamerButtons.Length; i++)
        {
            net.tamerButtons[i] = Part("tamerButton" + i, net.battleMenu.transform);
            Add<scriptTamerButton>(net.tamerButtons[i]).tamerBody = Part("tamerBody", net.tamerButtons[i].transform);
        }
    }
}
