/*
 * Start fills the page list once: from the selected level's shop boosts while the shop is open,
 * otherwise by making a boost of each type but EMPTY and keeping those whose description is not
 * "#undef". showBoost draws the page at _index, and the next and previous buttons move that index
 * round the list in a loop.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Boost help, one boost a page: from the shop the level's shop boosts, otherwise (the settings'
/// help) every boost that has a description.
/// </summary>
public class WinBoostInfo : ClosableWindow
{
    public UILabel lbl_name;
    public UILabel lbl_description;
    public UISprite sprite_boost;

    private List<Boost> _boosts = new List<Boost>();
    private int _index;

    protected override void Start()
    {
        base.Start();
        if (WinShop.runtime != null && GlobalDataKeeper.runtime.selectedLevel != null)
        {
            _boosts.AddRange(GlobalDataKeeper.runtime.selectedLevel.staticInfo.levelShopBoosts);
        }
        else
        {
            foreach (BoostInfo.Type type in Enum.GetValues(typeof(BoostInfo.Type)))
            {
                Boost boost = type == BoostInfo.Type.EMPTY ? null : BoostFactory.createBoost(type);
                if (boost != null && boost.getDescription() != "#undef")
                    _boosts.Add(boost);
            }
        }
        showBoost();
    }

    void showBoost()
    {
        Boost boost = _boosts[_index];
        lbl_name.text = boost.getName();
        lbl_description.text = boost.getDescription();
        sprite_boost.spriteName = boost.getSpriteNameOnShop();
    }

    void btnNextClick(BaseButton btn)
    {
        _index = (_index + 1) % _boosts.Count;
        showBoost();
    }

    void btnPrevClick(BaseButton btn)
    {
        // Adding Count before subtracting keeps the index from going below zero: with three
        // boosts, page 0 goes to (0 + 3 - 1) % 3 = 2, the last page.
        _index = (_index + _boosts.Count - 1) % _boosts.Count;
        showBoost();
    }
}
