using System.IO;
using System.Linq;
using System.Reflection;
using DialogueEditor;
using Player;
using UnityEngine;
using UnityEngine.AI;
using Xunit;
using Object = UnityEngine.Object;

// The stand-in's state is static: one test at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Each test starts the program as the example does, in the menu scene, with the log captured.
public class GameTests
{
    readonly StringWriter log = new StringWriter();

    public GameTests()
    {
        System.Console.SetOut(log);
        Host.Reset();
        Scenes.Register();
        UnityEngine.SceneManagement.SceneManager.LoadScene(0);
    }

    static string Step(string line) => Program.Step(line);
    static PlayerMovement Player => Object.FindObjectOfType<PlayerMovement>();
    static GameManager Game => Object.FindObjectOfType<GameManager>();
    static Vector3 At => Player.transform.position;
    static float TreeHealth => Field<float>(Game, "health");
    int Count(string text) => log.ToString().Split('\n').Count(line => line.StartsWith(text));
    static int Named(string name) => Object.FindObjectsOfType<Transform>().Count(t => t.gameObject.name == name);
    static T Field<T>(object target, string name) => (T)target.GetType().GetField(name, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(target);

    // Waits until the first enemy stands at the tree, then puts the player 1.5 units in front of it.
    static EnemyScript EnemyAtTree()
    {
        Step("Play");
        Step("300");
        EnemyScript enemy = Object.FindObjectOfType<EnemyScript>();
        Player.transform.position = enemy.transform.position - new Vector3(0, 0, 1.5f);
        return enemy;
    }

    [Fact]
    public void MenuQuitEndsTheRunAndPlayLoadsTheGameScene()
    {
        Step("Quit");
        Assert.True(Host.quit);
        Assert.StartsWith("scene 1", Step("Play"));
        Assert.NotNull(Game);
    }

    [Fact]
    public void InputButtonsAreDownOnlyInThePressFrameFire2WhileHeldAndOneInstanceStays()
    {
        Step("Play");
        InputManager input = InputManager.instance;
        Step("1 Jump Fire1 Ability1 Interact Melee");
        Assert.True(input.Jump && input.Fire1 && input.Ability && input.Interact && input.Melee);
        Step("2 Jump Fire2 Horizontal=0.5 MouseY=0.25");
        Assert.False(input.Jump);
        Assert.True(input.Fire2);
        Assert.Equal((0.5f, 0.25f), (input.InpX, input.MouseY));
        new GameObject("Second").AddComponent<InputManager>();
        Step("1");
        Assert.Same(input, Assert.Single(Object.FindObjectsOfType<InputManager>()));
    }

    [Fact]
    public void AudioTheMenusManagerSurvivesPlayAndPlaysAtItsVolume()
    {
        AudioManager first = AudioManager.instance;
        Step("Play");
        Assert.Same(first, Assert.Single(Object.FindObjectsOfType<AudioManager>()));
        Assert.Equal(1, Count("Sound: RoundStart at volume 0.8"));
    }

    [Fact]
    public void WalkMovesAtSpeedAndIdlesWithoutInput()
    {
        Step("Play");
        Assert.Contains("Walking", Step("10 Vertical=1 Horizontal=0.5"));
        Assert.Equal((0.5f, 1f), (At.x, At.z));
        Assert.Contains("Idle", Step("1"));
    }

    [Fact]
    public void JumpRisesOnlyFromTheGroundAndLands()
    {
        Step("Play");
        Step("10 Jump");
        Assert.True(At.y > 1.5f);
        Step("10 Jump");
        Step("100");
        Assert.Equal(1f, At.y, 3);
        Assert.Equal(1, Count("Sound: Jump"));
    }

    [Fact]
    public void BurrowOnTheGroundIsFasterAndHidesTheModelWhileHeld()
    {
        Step("Play");
        GameObject model = Field<GameObject>(Player, "playerModel");
        Step("10 Fire2 Vertical=1");
        Assert.Equal(2f, At.z, 3);
        Assert.False(model.activeSelf);
        Assert.True(Field<GameObject>(Player, "burrowParticle").activeSelf);
        Step("1 Vertical=1");
        Assert.True(model.activeSelf);
        Step("5 Jump");
        Step("5 Fire2 Vertical=1");
        Assert.Equal(2.6f, At.z, 3);
        Assert.True(model.activeSelf);
    }

    [Fact]
    public void LookTurnsTheWalkingDirectionAndPitchesWithinTheLimit()
    {
        Step("Play");
        Step("2 MouseX=1");
        Step("10 Vertical=1");
        Assert.Equal(1f, At.x, 3);
        Assert.Equal(0f, At.z, 3);
        Step("3 MouseY=-1");
        Assert.Equal(-1f, (Field<Transform>(Player, "playerCameraTransform").localRotation * Vector3.forward).y, 3);
    }

    [Fact]
    public void NoMoveOrLookWhileCanMoveIsFalse()
    {
        Step("Play");
        Player.canMove = false;
        Step("10 Vertical=1 MouseX=1");
        Assert.Equal(0f, At.z, 3);
        Assert.Equal(1f, (Player.transform.rotation * Vector3.forward).z, 3);
    }

    [Fact]
    public void SwingHitsTheEnemyInFrontOncePerCooldown()
    {
        EnemyScript enemy = EnemyAtTree();
        Step("1 Fire1");
        Assert.Equal(10, enemy.Health);
        Assert.Equal(1, Count("Melee Hit!"));
        Step("1 Fire1");
        Assert.Equal(10, enemy.Health);
        Step("150");
        Step("1 Fire1");
        Assert.True(enemy == null);
    }

    [Fact]
    public void SlamLocksMovementForTwoSecondsThenHitsOncePerCooldown()
    {
        EnemyScript enemy = EnemyAtTree();
        float z = At.z;
        Step("1 Ability1");
        Step("98 Vertical=1");
        Assert.Equal(z, At.z, 3);
        Assert.Equal(30, enemy.Health);
        Step("2");
        Assert.Equal(20, enemy.Health);
        Assert.Equal(1, Count("Slam Hit!"));
        Step("1 Ability1");
        Step("110");
        Assert.Equal(20, enemy.Health);
    }

    [Fact]
    public void InteractEquipsTheNearestPickupInRangeAndNothingOutOfRange()
    {
        Step("Play");
        WeaponPickup far = Object.FindObjectOfType<WeaponPickup>();
        Step("1 Interact");
        Assert.Contains("weapon none", Step("1 Interact"));
        GameObject axe = Object.Instantiate(far.weapon.gameObject, Vector3.zero, Quaternion.identity);
        axe.name = "Axe";
        Object.Instantiate(far.gameObject, new Vector3(0, 1, 1.5f), Quaternion.identity).GetComponent<WeaponPickup>().weapon = axe.GetComponent<WeaponScript>();
        Player.transform.position = new Vector3(0, 1, 3.5f);
        Assert.Contains("weapon Axe", Step("1 Interact"));
        Transform hand = Field<Transform>(Player, "hand");
        Assert.Contains(Object.FindObjectsOfType<MeleeScript>(), weapon => weapon.transform.parent == hand && weapon.gameObject.name == "Axe");
    }

    [Fact]
    public void MeleeScriptUseHitsAtItsOriginAndTheBaseWeaponLogsAnError()
    {
        EnemyScript enemy = EnemyAtTree();
        WeaponScript sword = Object.FindObjectOfType<WeaponPickup>().weapon;
        sword.transform.position = enemy.transform.position;
        sword.Use();
        Assert.Equal(27, enemy.Health);
        new GameObject("Stick").AddComponent<WeaponScript>().Use();
        Assert.Equal(1, Count("Error: No item inheritence!"));
    }

    [Fact]
    public void WalkingOntoADropHealsTheTreeByTenAndRemovesIt()
    {
        EnemyAtTree().TakeHealth(100);
        Step("1");
        float health = TreeHealth;
        Step("30 Vertical=1");
        Assert.Equal(health + 10, TreeHealth);
        Assert.Equal(0, Named("Nutritions"));
    }

    [Fact]
    public void WavesSpawnEnemiesTowardTheTreeAndAdvanceWhenCleared()
    {
        Step("Play");
        Assert.Equal("Round: 0", Game.roundText.text);
        EnemyScript first = Assert.Single(Object.FindObjectsOfType<EnemyScript>());
        Assert.Equal(Game.transform.position, first.GetComponent<NavMeshAgent>().destination);
        first.TakeHealth(100);
        Step("110");
        Assert.Equal(("Round: 1", "You survived: 1"), (Game.roundText.text, Game.survivedText.text));
        Assert.Equal(2, Count("Sound: RoundStart"));
        Assert.Single(Object.FindObjectsOfType<EnemyScript>());
        Step("100");
        Assert.Equal(2, Object.FindObjectsOfType<EnemyScript>().Length);
    }

    [Fact]
    public void TheNextWaveWaitsForEveryEnemy()
    {
        Step("Play");
        Object.FindObjectOfType<EnemyScript>().TakeHealth(100);
        Step("210");
        EnemyScript[] wave = Object.FindObjectsOfType<EnemyScript>();
        wave[0].TakeHealth(100);
        Step("100");
        Assert.Equal("Round: 1", Game.roundText.text);
        wave[1].TakeHealth(100);
        Step("100");
        Assert.Equal("Round: 2", Game.roundText.text);
    }

    [Fact]
    public void EnemyAtTheTreeHaltsAndHitsItEveryAttackDelay()
    {
        Step("Play");
        Step("210");
        EnemyScript enemy = Object.FindObjectOfType<EnemyScript>();
        Assert.True(enemy.GetComponent<NavMeshAgent>().isStopped);
        Assert.InRange(Vector3.Distance(enemy.transform.position, Game.transform.position), 3.9f, 4f);
        Assert.True(enemy.enemyAnimations.values.ContainsKey("Attack"));
        Assert.Equal(95, TreeHealth);
        Step("150");
        Assert.Equal(90, TreeHealth);
    }

    [Fact]
    public void EnemyHitLeavesAnEffectForThreeSecondsAndLethalDamageDropsNutritions()
    {
        Step("Play");
        EnemyScript enemy = Object.FindObjectOfType<EnemyScript>();
        enemy.TakeHealth(10);
        Assert.Equal((20, 1), (enemy.Health, Named("HitEffect")));
        Step("160");
        Assert.Equal(0, Named("HitEffect"));
        Vector3 at = enemy.transform.position;
        enemy.TakeHealth(20);
        Step("1");
        Assert.True(enemy == null);
        Assert.Equal(at, Object.FindObjectsOfType<Collider>().Single(c => c.gameObject.tag == "Nutritions").transform.position);
        Assert.Equal(1, Count("Sound: EnemyDeath"));
    }

    [Fact]
    public void TreeHealthClampsAtZeroAndTheGameIsLostOnce()
    {
        Step("Play");
        Game.TreeTakeDamage(97);
        Assert.False(Game.losePanel.activeSelf);
        Game.TreeTakeDamage(5);
        Game.TreeTakeDamage(5);
        Assert.Equal("0", Field<TMPro.TMP_Text>(Game, "castleHealth").text);
        Assert.True(Game.losePanel.activeSelf);
        Assert.Equal((CursorLockMode.None, true), (Cursor.lockState, Cursor.visible));
        Assert.Equal(1, Count("Sound: TreeDeath"));
        Step("10 Vertical=1");
        Assert.Equal(0f, At.z, 3);
    }

    [Fact]
    public void TutorialStepIsSetWhenThePlayerAloneEntersTheTrigger()
    {
        Step("Play");
        Assert.Equal(1, Count("Conversation started: Guide"));
        NPCConversation conversation = Object.FindObjectOfType<NPCConversation>();
        Object.FindObjectOfType<EnemyScript>().transform.position = Object.FindObjectOfType<TutorialController>().transform.position;
        Step("1");
        Assert.Empty(conversation.parameters);
        Step("60 Vertical=1");
        Assert.Equal(1, conversation.parameters["Step"]);
    }
}
