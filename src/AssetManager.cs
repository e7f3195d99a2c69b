/*
 * Lets the player cycle through background and player prefabs and remembers which were picked.
 * Each switch advances an index with wrap-around, destroys the current instance, spawns the next
 * prefab at its spawn point and writes both indexes into the shared preference data. LoadChoice
 * rebuilds both objects from those stored indexes, so SaveGameManager's data must already be
 * loaded when it runs. GameManager.player is repointed at the new Woodpecker every time the player
 * object is replaced.
 */
using UnityEngine;

public class AssetManager : MonoBehaviour
{
    public BackgroundCollection bgCol;
    public GameObject activeBackground;
    public PlayerCollection playerCol;
    public GameObject activePlayer;
    public Transform playerSpawnLocation;
    public Transform backgroundSpawnLocation;
    public GameManager game;

    private int bgNum;
    private int playerNum;

    // Awake, so the placeholder goes before GameManager.Start loads the choice, whatever the
    // order of the scene's Starts.
    private void Awake()
    {
        Destroy(activeBackground.gameObject);
    }

    public void SwitchBG()
    {
        bgNum++;
        // Wraps the index: with 3 backgrounds, bgNum goes from 2 to 3, which is above Length - 1 =
        // 2, so it resets to 0.
        if (bgNum > bgCol.backgroundCollection.Length - 1)
        {
            bgNum = 0;
        }
        Destroy(activeBackground.gameObject);
        activeBackground = Instantiate(bgCol.backgroundCollection[bgNum], backgroundSpawnLocation.position, Quaternion.identity);
        SaveChoice();
    }

    public void SwitchPlayer()
    {
        playerNum++;
        if (playerNum > playerCol.players.Length - 1)
        {
            playerNum = 0;
        }
        Destroy(activePlayer.gameObject);
        activePlayer = Instantiate(playerCol.players[playerNum], playerSpawnLocation.position, Quaternion.identity);
        // The old player object has just been destroyed, so GameManager must be handed the new
        // instance's Woodpecker.
        game.player = activePlayer.GetComponent<Woodpecker>();
        SaveChoice();
    }

    public void SaveChoice()
    {
        // Changes only the in-memory preferences; they reach disk when SaveGameManager.SaveData
        // runs.
        SaveGameManager.prefsData.Background = bgNum;
        SaveGameManager.prefsData.Player = playerNum;
    }

    public void LoadChoice()
    {
        if (SaveGameManager.prefsData.Background != 0)
        {
            bgNum = SaveGameManager.prefsData.Background;
        }
        else
        {
            bgNum = 0;
        }

        if (SaveGameManager.prefsData.Player != 0)
        {
            playerNum = SaveGameManager.prefsData.Player;
        }
        else
        {
            playerNum = 0;
            // A stored Player of 0 makes the current background and player indexes get written
            // back at once.
            SaveChoice();
        }

        Destroy(activeBackground.gameObject);
        activeBackground = Instantiate(bgCol.backgroundCollection[bgNum], backgroundSpawnLocation.position, Quaternion.identity);
        Destroy(activePlayer.gameObject);
        activePlayer = Instantiate(playerCol.players[playerNum], playerSpawnLocation.position, Quaternion.identity);
        game.player = activePlayer.GetComponent<Woodpecker>();
    }
}
