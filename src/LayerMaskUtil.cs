using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public static class LayerMaskUtil
{
    public static int GetRaycastLayer(LayerMaskEnum layer) => throw new System.NotImplementedException();
}
