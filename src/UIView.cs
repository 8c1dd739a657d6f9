using strange.extensions.mediation.impl;
using UnityEngine;

public class UIView : EventView
{
    /// <summary>
    /// Icon shown by the obtain prompt for clues, diary pages and recipes.
    /// </summary>
    public Sprite noteSprite;
}
