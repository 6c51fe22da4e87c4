using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class PetLoose1State : PetBaseState
{
}
