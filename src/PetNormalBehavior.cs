/*
 * Chooses a gesture clip from the owning state's name and the level type, then hands it to the
 * inherited PlayClip. PetNodNoState, PetPerf1State and PetPerf2State each create one in OnEnter
 * and call Behavior straight away, so the clip starts as soon as the state is entered.
 */
using UnityEngine;

/// <summary>
/// Plays one of the pet's gestures (touch, clap, cheer, nod no, perf 1 or 2), then moves the
/// sequence on once the clip has played through. Battle levels use the side-on clips, every other
/// level type the front clips.
/// </summary>
public class PetNormalBehavior : PetClipBehavior
{
    public PetNormalBehavior(PetBaseState _petBaseState) : base(_petBaseState)
    {
    }

    public override void Behavior()
    {
        // Set before any clip is chosen, and the switch has no default, so a state name without a
        // case stays unfinished and plays nothing.
        petBaseState.finished = false;
        // Read once per call, so a level type change takes effect at the next Behavior call.
        bool battle = TileGameManager.Instance.levelInfoData.levelType == LevelEnum.Battle;
        switch (stateName)
        {
            // Each case gives PlayClip the clip's hash plus its play and cross-fade variants;
            // PlayClip decides which variant to use.
            case StateEnum.TouchState:
                if (battle)
                {
                    PlayClip(_action.touchedHash, _action.Touched, _action.TouchedCrossFade);
                }
                else
                {
                    PlayClip(_action.touchedFrontHash, _action.TouchedFront, _action.TouchedFrontCrossFade);
                }
                break;
            case StateEnum.ClappingState:
                if (battle)
                {
                    PlayClip(_action.clappingHash, _action.Clapping, _action.ClappingCrossFade);
                }
                else
                {
                    PlayClip(_action.clappingFrontHash, _action.ClappingFront, _action.ClappingFrontCrossFade);
                }
                break;
            case StateEnum.CheerState:
                if (battle)
                {
                    PlayClip(_action.cheerHash, _action.Cheer, _action.CheerCrossFade);
                }
                else
                {
                    PlayClip(_action.cheerFrontHash, _action.CheerFront, _action.CheerFrontCrossFade);
                }
                break;
            case StateEnum.NoWayState:
                if (battle)
                {
                    PlayClip(_action.noWayHash, _action.NoWay, _action.NoWayCrossFade);
                }
                else
                {
                    PlayClip(_action.nowayFrontHash, _action.NoWayFront, _action.NoWayFrontCrossFade);
                }
                break;
            case StateEnum.Perf1State:
                if (battle)
                {
                    PlayClip(_action.perf1Hash, _action.Perf1, _action.Perf1CrossFade);
                }
                else
                {
                    PlayClip(_action.perf1FrontHash, _action.Perf1Front, _action.Perf1FrontCrossFade);
                }
                break;
            case StateEnum.Perf2State:
                if (battle)
                {
                    PlayClip(_action.perf2Hash, _action.Perf2, _action.Perf2CrossFade);
                }
                else
                {
                    PlayClip(_action.perf2FrontHash, _action.Perf2Front, _action.Perf2FrontCrossFade);
                }
                break;
        }
    }
}
