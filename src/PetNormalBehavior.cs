using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class PetNormalBehavior : PetBehavior
{
    public PetNormalBehavior(PetBaseState s) : base(s) => throw new System.NotImplementedException();
    public override void Behavior() => throw new System.NotImplementedException();
}
