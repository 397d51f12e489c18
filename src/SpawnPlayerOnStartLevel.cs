/*
 * Hides its own marker sprite and spawns a player at its position, either at random or from the
 * index saved under playerSelected. The spawned player is named PLAYER, and the HUD is set up from
 * playerNames and a saved rank. Only the saved-selection path assigns the serialized weapon type.
 */
using UnityEngine;
using UnityEngine.Serialization;

public class SpawnPlayerOnStartLevel : MonoBehaviour {

    public bool chooseRandomPlayer;


    /// <summary>
    /// FormerlySerializedAs lets data saved under the field name weaponType load into this field.
    /// </summary>
    [SerializeField]
    [FormerlySerializedAs("weaponType")]
    private WeaponType _weaponType;

    public WeaponType WeaponType
    {
        set
        {
            _weaponType = value;
        }

        get
        {
            return _weaponType;
        }
    }

    /// <summary>
    /// playerNames must be at least as long as playerPrefabs, because both are read with the same
    /// index.
    /// </summary>
    public Transform[] playerPrefabs;
    public string[] playerNames;
    private int flipCoin = 0;
    private int currentPlayerSelected;

    void Start()
    {
        GetComponent<SpriteRenderer>().enabled = false;

        if (chooseRandomPlayer == true)
	    {
            SpawnRandomPlayer();
	    }
        else
        {
            // PlayerPrefs.GetInt returns 0 when the key is missing, so the first prefab is used.
            currentPlayerSelected = PlayerPrefs.GetInt("playerSelected");
            SpawnPlayer();
        }
    }

    void SpawnPlayer()
    {
        var player = Instantiate(playerPrefabs[currentPlayerSelected], transform.position, Quaternion.identity);
        player.name = "PLAYER";

        //-------------------- get player name and rank and set the HUD up with it
        var myPlayerName = playerNames[currentPlayerSelected];
        // The key is built from the index, e.g. index 2 reads player2Rank; a missing key gives 0.
        var myRank = PlayerPrefs.GetInt("player" + currentPlayerSelected + "Rank");
        HUD.Instance.SetupPlayerUI(currentPlayerSelected, myPlayerName, myRank);

        // Writes the weapon type to Player.Current and then calls Player.SetPlayerWeapon, in that
        // order.
        Player.Current.weaponType = WeaponType;
        Player.SetPlayerWeapon();
    }

    void SpawnRandomPlayer()
    {
        // Integer range excludes the maximum, so every prefab index can be chosen.
        flipCoin = Random.Range(0, playerPrefabs.Length);

        var player = Instantiate(playerPrefabs[flipCoin], transform.position, Quaternion.identity);
        player.name = "PLAYER";

        //-------------------- get player name and rank and set the HUD up with it
        var myPlayerName = playerNames[flipCoin];
        var myRank = PlayerPrefs.GetInt("player" + flipCoin + "Rank");
        HUD.Instance.SetupPlayerUI(flipCoin, myPlayerName, myRank);
    }




}
