/*
 * Bundles references to the UI controllers for each game screen into one object that Unity can
 * serialize.
 */
using System;
using UnityEngine;

/// <summary>
/// Lets Unity save these fields and show them in the Inspector when a component holds a Menus
/// field.
/// </summary>
[System.Serializable]
public class Menus {
	public UIGroupController lobby;
	public UIGroupController ingame;
	public UIGroupController gameComplete;
	public UIGroupController background;
	public UITutorialController tutorial;
	public UIGroupController fortuneWheel;
	public UIGroupController giftPanel;
	public UIGroupController role;
	public UIGroupController shop;
}
