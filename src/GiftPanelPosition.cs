/*
 * Lists where a gift panel can appear: lobby, game over, complete.
 */
using DG.Tweening;
using UnityEngine.UI;

public enum GiftPanelPosition
{
    lobby,
    gameover,
    gamecomplete
}
