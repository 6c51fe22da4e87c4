// The battle's actors: Actors/Marty (the hamster), Actors/Evilness and Actors/Dog (the enemies), each with its state
// machine and an animator that holds the states their actions play ("Base Layer.<state>") with clip lengths. Taps on an
// actor reach it through the collider of the spawn point it stands on (Stand), which the level scene places.
using UnityEngine;

public static partial class Scenes
{
    static readonly string[] PetClips = { "Idle:2:loop", "Perf1:2", "Perf2:2", "Touched:1.5", "Clapping:1.5", "Cheer:1.5",
        "NoWay:1.2", "Hit:1", "ThrowCake:1.2", "ThrowPan:1.2", "ThrowSlingShot:1.2", "ThrowBowlingBall:1.2",
        "ThrowLightning:1.5", "Loose1:2:loop", "Loose2:2:loop", "Victory:2:loop", "Magic:1.5", "Depression1:2:loop",
        "IdleFront:2:loop", "ClappingFront:1.5", "CheerFront:1.5", "NoWayFront:1.2", "Perf1Front:2", "Perf2Front:2",
        "TouchFront:1.5", "LooseFront1:2:loop", "LooseFront2:2:loop", "VictoryFront:2:loop" };
    static readonly string[] EnemyClips = { "Idle:2:loop", "Perf1:2", "Perf2:2", "Magic:1.5", "Hit:1", "HitByBowlingBall:1",
        "HitByPan:1", "HitByCake:1", "HitByLightning:1", "HitByMeteor:1", "NoWay:1.2", "Laugh:1.5", "LaughAtHamster:1.5",
        "Loose1:2:loop", "Loose2:2:loop", "Touch:1.2", "Victory:2:loop", "Sigh:1.5" };

    static partial void RegisterActors()
    {
        Player.RegisterPrefab("Actors/Marty", Marty);
        Player.RegisterPrefab("Actors/Evilness", () => EnemyActor("Evilness"));
        Player.RegisterPrefab("Actors/Dog", () => EnemyActor("Dog"));
    }

    /// <summary>A spawn point at x below the board, holding the box collider (named for the actor who stands there) that
    /// the actors' taps are cast against.</summary>
    public static GameObject Stand(GameObject point, string collider, float x)
    {
        Child(collider, point).AddComponent<BoxCollider>().size = new Vector3(1.5f, 2f, 1f);
        point.transform.localPosition = new Vector3(x, -3f, 0f);
        return point;
    }

    static Animator Clips(GameObject go, string[] clips)
    {
        Animator animator = go.AddComponent<Animator>();
        foreach (string clip in clips)
        {
            string[] p = clip.Split(':');
            animator.AddState("Base Layer." + p[0], float.Parse(p[1], System.Globalization.CultureInfo.InvariantCulture), p.Length > 2);
        }
        return animator;
    }

    static GameObject Marty()
    {
        var go = new GameObject("Marty");
        Clips(go, PetClips);
        go.AddComponent<PetStateMachine>();
        Pet pet = go.AddComponent<Pet>();
        Player.LeaveUnassigned(pet, "_petStateMachine", "_evilnessStateMachine", "cameraShake");
        return go;
    }

    static GameObject EnemyActor(string name)
    {
        var go = new GameObject(name);
        Clips(go, EnemyClips);
        go.AddComponent<EvilnessStateMachine>();
        Player.LeaveUnassigned(go.AddComponent<Evilness>(), "_evilnessStateMachine", "cameraShake");
        return go;
    }
}
