using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class TileSpider : TileBase
{
    public TileSpider(Tile tile)
    {
        _tile = tile;
    }
    public override bool TestStationaryState() => throw new System.NotImplementedException();
    public override bool TestDestroyState() => throw new System.NotImplementedException();
    public override void GoStationaryState(object data) => throw new System.NotImplementedException();
    public override void GoDropState(object data) => throw new System.NotImplementedException();
    public override void GoSlideState(object data) => throw new System.NotImplementedException();
    public override void GoMoveState(object data) => throw new System.NotImplementedException();
    public override void GoSwitchState(object data) => throw new System.NotImplementedException();
    public override void GoDestroyState(object data) => throw new System.NotImplementedException();
    public override void GoKillState(object data) => throw new System.NotImplementedException();
    public override void GoDelayDestroyState(object data) => throw new System.NotImplementedException();
    protected override void InitTile() => throw new System.NotImplementedException();
    protected override void InitStates() => throw new System.NotImplementedException();
}
