using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ContainerRow
{
    public ContainerRow(int rowId) => throw new System.NotImplementedException();
    public List<TileContainerBase> rowContainers;
    public int rowId;   // only used in string concatenation; ctor takes int rowNum
    public bool isChecked;
    public bool isRowStill;
    public void UpdateRowState() => throw new System.NotImplementedException();
}
