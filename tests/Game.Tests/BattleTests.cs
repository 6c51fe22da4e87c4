using System.Collections.Generic;
using UnityEngine;
using Xunit;
using static Board;

/// <summary>A battle level of Level_Config (006: enemy and hamster 100 health, the enemy attacks every 3, 4, 3 moves)
/// on the start's level scene: the hamster and the enemy it spawns, the items the board sends them, swaps and taps.</summary>
public class BattleTests
{
    static Pet Pet { get { return Object.FindObjectOfType<Pet>(); } }
    static Evilness Enemy { get { return Object.FindObjectOfType<Evilness>(); } }
    static StateEnum PetState { get { return Pet._petStateMachine.currentStateName; } }
    static EvilnessStateEnum EnemyState { get { return Enemy._evilnessStateMachine.currentStateName; } }
    static ScoreData Points { get { return ConfigContext.Instance.configFiles.scorePoint; } }

    /// <summary>Enters the level, with no items dropping onto the boards the tests lay out, and waits for the actors.</summary>
    static void EnterBattle()
    {
        Random.seed = 1;
        EnterLevel("006", 5);
        ConditionConfig.Instance.dropItemList.Clear();
        Assert.True(Player.RunUntil(() => Enemy != null && Pet != null && Idle(), 2f), "the actors did not spawn");
    }

    /// <summary>The fill of a HUD health bar (MenuPanel's LabelUpTool for the enemy or the hamster).</summary>
    static float Bar(bool enemy)
    {
        MenuPanel hud = GameHost.Panel<MenuPanel>();
        return (enemy ? hud._enemyTool : hud._hamsterTool).GetComponentInChildren<BloodSprite>().GetComponent<UISprite>().fillAmount;
    }

    static bool Idle() { return PetState == StateEnum.EmptyState && EnemyState == EvilnessStateEnum.EmptyState && !Enemy.attack; }

    /// <summary>A swap that clears three.</summary>
    static void Three()
    {
        Lay("12345", "23451", "34512", "45123", "66161");
        Swap(2, 4, "right");
    }

    /// <summary>A swap that clears three, then runs until the board is still and an attack it set off is over.</summary>
    static void Move()
    {
        Three();
        Assert.True(Player.RunUntil(() => Settled() && !Enemy.attack && EnemyState != EvilnessStateEnum.MagicState, 10f));
    }

    [Fact]
    public void CollectedItemsAreThrownByThePetAndTakeTheirAttackOffTheEnemy()
    {
        using (new GameHost())
        {
            EnterBattle();
            var throws = new Dictionary<ItemTypeEnum, StateEnum> {
                { ItemTypeEnum.SlingShot, StateEnum.ThrowSlingShotState }, { ItemTypeEnum.Cake, StateEnum.ThrowCakeState },
                { ItemTypeEnum.Meteor, StateEnum.MeteorState }, { ItemTypeEnum.Lighting, StateEnum.LightningState },
                { ItemTypeEnum.BowlingBall, StateEnum.ThrowBowlingBallState }, { ItemTypeEnum.FryingPan, StateEnum.ThrowPanState } };
            float health = 100;
            foreach (var item in throws)
            {
                Manager.SentItemToAnimation(item.Key);
                Assert.True(Player.RunUntil(() => PetState == item.Value, 1f), item.Key + " was not thrown");
                health -= Points.GetAttackScoreByItemType(item.Key);
                Assert.True(Player.RunUntil(() => Manager.enemyBlood == health, 2f), item.Key + " did not hit");
                Assert.True(Player.RunUntil(Idle, 5f));
            }
            // Each hit shook the battle camera.
            Assert.Equal(30, GameObject.FindGameObjectWithTag("ButtomCamera").GetComponent<CameraShake>().shakeCount);
            // Apples and carrots are counted on the board but are no weapon.
            Manager.SentItemToAnimation(ItemTypeEnum.Apple);
            Manager.SentItemToAnimation(ItemTypeEnum.Carrot);
            Player.Run(2f);
            Assert.Equal(5, Manager.enemyBlood);
            Assert.Equal(0.05f, Bar(true), 3);
            Assert.Equal(100, Manager.hamsterBlood);
        }
    }

    [Fact]
    public void TheEnemyAttacksOnTheRoundsOfItsAttackListInTurnAndTheHamsterLosesTheAttack()
    {
        using (new GameHost())
        {
            EnterBattle();
            var health = new List<float>();
            for (int move = 1; move <= 13; move++)
            {
                Move();
                health.Add(Manager.hamsterBlood);
            }
            // Rounds of 3, 4 and 3 moves, then 3 again: attacks after moves 3, 7, 10 and 13.
            Assert.Equal(new float[] { 100, 100, 90, 90, 90, 90, 80, 80, 80, 70, 70, 70, 60 }, health);
            Assert.Equal(0.6f, Bar(false), 3);
            Assert.Equal(100, Manager.enemyBlood);
        }
    }

    [Fact]
    public void AHeartRestoresTheHamsterUpToItsFullHealth()
    {
        using (new GameHost())
        {
            EnterBattle();
            Manager.hamsterBlood = 70;
            Manager.SentItemToAnimation(ItemTypeEnum.Heart);
            Assert.True(Player.RunUntil(() => Manager.hamsterBlood == 70 + Points.heartResume, 1f));
            Manager.SentItemToAnimation(ItemTypeEnum.Heart);
            Player.Run(1f);
            Assert.Equal(100, Manager.hamsterBlood);
            Assert.Equal(100, Manager.enemyBlood);
        }
    }

    [Fact]
    public void TheBattleIsWonWhenAThrowTakesTheEnemysLastHealth()
    {
        using (new GameHost())
        {
            EnterBattle();
            Manager.IncreaseScoreCount(1000); // the level's pass score
            Move();
            Manager.enemyBlood = 10;
            Manager.SentItemToAnimation(ItemTypeEnum.Meteor);
            Assert.True(Player.RunUntil(() => Manager.enemyWillDie && Manager.enemyDying, 1f));
            Assert.True(Player.RunUntil(() => ConditionManager.Instance.isGameOver, 3f), "the battle did not end");
            Assert.Equal(0, Manager.enemyBlood);
            Assert.False(Manager.enemyDying);
            Assert.True(Player.RunUntil(() => PetState == StateEnum.WinState && EnemyState == EvilnessStateEnum.Loose1State, 5f));
        }
    }

    [Fact]
    public void TheBattleIsLostWhenTheEnemysAttackTakesTheHamstersLastHealth()
    {
        using (new GameHost())
        {
            EnterBattle();
            Manager.hamsterBlood = 10;
            Move();
            Move();
            Assert.Equal(10, Manager.hamsterBlood);
            Three();
            Assert.True(Player.RunUntil(() => Manager.hamsterDying, 2f));
            Assert.True(Player.RunUntil(() => ConditionManager.Instance.inUsingItem, 5f), "the battle did not end");
            Assert.Equal(0, Manager.hamsterBlood);
            Assert.False(Manager.hamsterDying);
            Assert.True(GameHost.Panel<SureUsePanel>() != null || GameHost.Panel<FailureReasonPanel>() != null);
            Assert.True(Player.RunUntil(() => PetState == StateEnum.DepressionState, 2f));
        }
    }

    [Fact]
    public void ClickingThePetOrTheEnemyPlaysItsReaction()
    {
        using (new GameHost())
        {
            EnterBattle();
            // The pet's taps go round Perf2, Perf1 and Touch; a tap while it plays one is not counted.
            foreach (StateEnum reaction in new[] { StateEnum.Perf2State, StateEnum.Perf1State, StateEnum.TouchState })
            {
                Assert.True(Player.RunUntil(Idle, 15f));
                Assert.True(Device.Click("Marty"));
                Player.Run(0.1f);
                Assert.Equal(reaction, PetState);
                Assert.True(Device.Click("Marty"));
                Player.Run(0.1f);
                Assert.Equal(reaction, PetState);
            }
            Assert.Equal(EvilnessStateEnum.EmptyState, EnemyState);
            Assert.True(Player.RunUntil(Idle, 15f));
            Assert.True(Device.Click("Evilness"));
            Player.Run(0.1f);
            Assert.Equal(EvilnessStateEnum.Perf2State, EnemyState);
            Assert.Equal(StateEnum.EmptyState, PetState);
        }
    }

    [Fact]
    public void ADogLevelSpawnsTheDogWhichTakesHitsAndAttacksWithTheDogsAttack()
    {
        using (new GameHost())
        {
            // The level is made a dog level on its way in (the map loads Empty before the level).
            Player.RegisterScene("Empty", () => { if (ConfigContext.Instance.GetLevelInfoByID("006") != null) ConfigContext.Instance.GetLevelInfoByID("006").enemyType = EnemyEnum.Dog; });
            EnterBattle();
            Assert.Equal("Dog", Enemy.name);
            Assert.Equal("EnemySpawnPoint", Enemy.transform.parent.name);
            Manager.SentItemToAnimation(ItemTypeEnum.Cake);
            Assert.True(Player.RunUntil(() => Manager.enemyBlood == 100 - Points.cakeAttack, 3f));
            Assert.True(Player.RunUntil(Idle, 5f));
            Move();
            Move();
            Three();
            Assert.True(Player.RunUntil(() => EnemyState == EvilnessStateEnum.MagicState && PetState == StateEnum.HitState, 5f), "the dog did not attack");
            Assert.True(Player.RunUntil(() => Manager.hamsterBlood == 100 - Points.defaultDogAttack, 1f));
        }
    }
}
