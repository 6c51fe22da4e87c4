using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public enum DoubleSpecialEnum
{
    ClearScreenMatch,
    CombinationCrossMatch,
    ConvertSameColorToSpecialMatch,
    DoubleTCrossMatch,
    MixedCrossMatch,
    None,
    StripeMatch,
}
