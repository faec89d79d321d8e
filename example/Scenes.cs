// The engine's part: builds the menu (scene 0) and the game (scene 1) from the classes of src/, wired
// as the inspector would, and registers them with the stand-in's SceneManager.
using System.Linq;
using DialogueEditor;
using Player;
using TMPro;
using UnityEngine;

public static class Scenes
{
    public const int GroundLayer = 6, EnemyLayer = 7, ItemLayer = 8;

    public static void Register()
    {
        UnityEngine.SceneManagement.SceneManager.scenes[0] = Menu;
        UnityEngine.SceneManagement.SceneManager.scenes[1] = Game;
    }

    static void Menu()
    {
        Make("Menu", 0, 0, 0).AddComponent<SceneManager>();
        Audio();
    }

    static void Game()
    {
        Make("InputManager", 0, 0, 0).AddComponent<InputManager>();
        Audio();
        Box(Make("Ground", 0, -0.5f, 0), 200, 1, 200).gameObject.layer = GroundLayer;

        GameObject enemy = Host.Prefab("SmallAxeman");
        enemy.layer = EnemyLayer;
        Box(enemy, 1, 2, 1);
        SmallAxeman axeman = enemy.AddComponent<SmallAxeman>();
        axeman.Health = 30;
        axeman.enemyAnimations = enemy.AddComponent<Animator>();
        axeman.hitEffect = Host.Prefab("HitEffect");
        axeman.nutritions = Host.Prefab("Nutritions");
        axeman.nutritions.tag = "Nutritions";
        Box(axeman.nutritions, 1, 1, 1).isTrigger = true;
        axeman.deathSFX = Clip("EnemyDeath");

        GameObject playerObject = Make("Player", 0, 1, 0);
        playerObject.tag = "Player";
        Box(playerObject, 1, 2, 1);
        PlayerMovement player = playerObject.AddComponent<PlayerMovement>();
        Transform body = playerObject.transform, cameraHolder = Make("CameraHolder", 0, 0.6f, 0, body).transform;
        GameObject burrowParticle = Make("BurrowParticle", 0, -1, 0, body);
        burrowParticle.SetActive(false);
        Wire(player, "groundCheck", Make("GroundCheck", 0, -1, 0, body).transform, "groundLayer", (LayerMask)(1 << GroundLayer),
            "playerModel", Make("Model", 0, 0, 0, body), "burrowParticle", burrowParticle,
            "playerCameraTransform", cameraHolder, "mainCamera", Make("Camera", 0, 0, -3, cameraHolder).AddComponent<Camera>(),
            "swingOrigin", Make("SwingOrigin", 0, 0, 1, body).transform, "meleeDamage", 20, "enemyLayer", (LayerMask)(1 << EnemyLayer),
            "slamOrigin", Make("SlamOrigin", 0, 0, 1, body).transform, "slamSize", new Vector3(2, 1, 2),
            "playerAnimator", playerObject.AddComponent<Animator>(), "itemPickupLayer", (LayerMask)(1 << ItemLayer),
            "hand", Make("Hand", 0.5f, 0, 0.5f, body).transform,
            "jumpSFX", Clip("Jump"), "meleeSFX", Clip("Melee"), "burrowSFX", Clip("Burrow"), "deathSFX", Clip("PlayerDeath"));

        GameObject sword = Host.Prefab("Sword");
        MeleeScript melee = sword.AddComponent<MeleeScript>();
        melee.origin = sword.transform;
        Wire(melee, "enemyLayer", (LayerMask)(1 << EnemyLayer));
        GameObject pickup = Make("SwordPickup", 0, 1, 6);
        pickup.layer = ItemLayer;
        Box(pickup, 1, 1, 1).isTrigger = true;
        pickup.AddComponent<WeaponPickup>().weapon = melee;

        GameObject tutorial = Make("TutorialTrigger", 0, 1, 3);
        Box(tutorial, 6, 2, 1).isTrigger = true;
        tutorial.AddComponent<TutorialController>().convoManager = tutorial.AddComponent<ConversationManager>();
        GameObject guide = Make("Guide", 3, 1, 3);
        guide.AddComponent<DialogueNPC>().firstConversation = guide.AddComponent<NPCConversation>();

        GameObject tree = Make("Tree", 0, 1, 20);
        GameManager game = tree.AddComponent<GameManager>();
        Wire(game, "castle", tree.AddComponent<Destinationable>(), "castleHealth", Label("CastleHealth", "100"),
            "randomSpawnPoint", new[] { Make("Spawn1", -3, 1, 36).transform, Make("Spawn2", 0, 1, 38).transform, Make("Spawn3", 3, 1, 36).transform });
        for (int count = 1; count <= 3; count++)
            game.waves.Add(new Waves { enemies = Enumerable.Repeat(enemy, count).ToArray() });
        game.player = player;
        game.losePanel = Make("LosePanel", 0, 0, 0);
        game.roundStart = Clip("RoundStart");
        game.roundText = Label("RoundText", "");
        game.survivedText = Label("SurvivedText", "");
        game.deathSFX = Clip("TreeDeath");
    }

    static void Audio() => Wire(Make("AudioManager", 0, 0, 0).AddComponent<AudioManager>(), "volume", 0.8f);

    static GameObject Make(string name, float x, float y, float z, Transform parent = null)
    {
        GameObject obj = new GameObject(name);
        obj.transform.parent = parent;
        obj.transform.localPosition = new Vector3(x, y, z);
        return obj;
    }

    static Collider Box(GameObject obj, float x, float y, float z)
    {
        Collider box = obj.AddComponent<Collider>();
        box.size = new Vector3(x, y, z);
        return box;
    }

    static TMP_Text Label(string name, string text)
    {
        TMP_Text label = Make(name, 0, 0, 0).AddComponent<TMP_Text>();
        label.text = text;
        return label;
    }

    static AudioClip Clip(string name) => new AudioClip { name = name };

    // Field name and value pairs, set as the inspector would.
    static void Wire(object target, params object[] fields)
    {
        for (int i = 0; i < fields.Length; i += 2) Host.Set(target, (string)fields[i], fields[i + 1]);
    }
}
