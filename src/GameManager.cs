/*
 * Runs the tree defense. It holds the tree's health and its UI text, spawns waves of enemies that
 * path to the castle, and shows the lose panel when health runs out. A coroutine spawns one wave
 * and then polls until no EnemyScript is left in the scene. It then calls SpawnEnemies again, so
 * each cleared wave starts the next.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Player;
using DialogueEditor;
using UnityEngine.UI;
using TMPro;
using UnityEngine.SceneManagement;

public class GameManager : MonoBehaviour
{
    public static GameManager instance;

    // Defense
    [SerializeField] float maxHealth = 100;
    [SerializeField] Destinationable castle;
    float health;

    // UI
    [SerializeField] TMP_Text castleHealth;

    // Waves and Enemies
    [SerializeField] Transform[] randomSpawnPoint;
    public List<Waves> waves = new List<Waves>();
    List<EnemyScript> enemiesInScene = new List<EnemyScript>();

    int currentWave;
    public PlayerMovement player;

    public GameObject losePanel;
    // player variables
    public AudioClip roundStart;
    public TMP_Text roundText;
    public TMP_Text survivedText;
    public AudioClip deathSFX;

    bool playedAudio;

    void Awake()
    {
        // Set unconditionally, so the last GameManager to wake is the one that PlayerMovement
        // reaches through instance.
        instance = this;
        health = maxHealth;
        // Starts at -1 because SpawnEnemies increments before use, which makes the first wave
        // index 0 and the first label "Round: 0".
        currentWave = -1;
    }
    void Start()
    {
        losePanel.SetActive(false);
        SpawnEnemies();
    }

    void Update()
    {
        print(currentWave);
    }

    public void TreeTakeDamage(int _amount)
    {
        // Health is clamped at zero. At 3 health a 5-point hit sets 0 and calls GameLost, and
        // every later hit calls it again; playedAudio keeps the death sound to a single play.
        if (health - _amount <= 0)
        {
            health = 0;
            GameLost();
        }
        else
        {
            health -= _amount;
        }

        castleHealth.text = health.ToString();
    }

    public void TreeAddHealth(int _amount)
    {
         health += _amount;

        castleHealth.text = health.ToString();
    }

    void SpawnEnemies()
    {
        AudioManager.instance.PlaySFX(roundStart);
        currentWave++;
        roundText.text = "Round: " + currentWave.ToString();
        survivedText.text = "You survived: " + currentWave.ToString();
        StartCoroutine(SpawnEnemiesEnumerable(currentWave));
    }

    IEnumerator SpawnEnemiesEnumerable(int _wave)
    {
        int enemies = 0;
        while (enemies < waves[_wave].enemies.Length)
        {
            // Each enemy spawns at a random point, and the next one follows 2 seconds later.
            // Random.Range with ints excludes the upper bound, so the index stays inside the
            // array.
            Instantiate(waves[_wave].enemies[enemies], randomSpawnPoint[Random.Range(0, randomSpawnPoint.Length)].position, Quaternion.identity).GetComponent<EnemyScript>().SetDestination(castle);
            enemies++;
            yield return new WaitForSeconds(2);
        }

        // Polls once per second and counts every EnemyScript in the scene, not just this wave's.
        while (FindObjectsOfType<EnemyScript>().Length != 0)
        {
            yield return new WaitForSeconds(1);
        }
        SpawnEnemies();
    }

    public void GameLost()
    {
        player.canMove = false;
        Cursor.lockState = CursorLockMode.None;
        Cursor.visible = true;
        losePanel.SetActive(true);
        if (!playedAudio)
        {
            playedAudio = true;
            AudioManager.instance.PlaySFX(deathSFX);
        }

    }
}
