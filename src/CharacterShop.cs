/*
 * Keeps a list of characters and unlocks them by coin purchase, share events or a purchased
 * product ID. Each Character holds its prefab, prices, exchange type and a store key.
 * CharacterShop sets itself as the static Instance in Awake. In Start it finds its purchaser and
 * scroll UI if they are unassigned, then builds characterMap. Every unlock path that succeeds ends
 * in UnlockCharacterLocally, which records the unlock through DataManager and then raises
 * unlockComplete.
 */
using UnityEngine;
using System.Collections.Generic;

[System.Serializable]
public class Character
{
	public GameObject character;
	public string name;
	public int infinitePrice;
	public int limitPrice;
	public TypeExchange typeExchange;

	[SerializeField]
	private string _keyStore;
	public string keyStore
	{
		set
		{
			_keyStore = value;
		}

		get
		{
			// On Android the key is read lowercased, so "Knight" reads "knight"; on other
			// platforms it is returned as stored.
			return Application.platform == RuntimePlatform.Android ? _keyStore.ToLower() : _keyStore;
		}
	}
}

public class CharacterShop : MonoBehaviour
{
	public static CharacterShop Instance;

	public delegate void EventShop();
	public static EventShop unlockComplete;

	public static EventShop unlockByFacebook;

	public static EventShop unlockByTwitter;

	public ScrollRectSnap_CS scrollUI;
	public List<Character> characters;

	public Dictionary<string,Character> characterMap;
	public Purchaser purchaser;

	private bool isUnlocking = false;

	void Awake()
	{
		Instance = this;
	}

	// Use this for initialization
	void Start ()
	{
		if (purchaser == null)
		{
			purchaser = FindObjectOfType<Purchaser> ();
		}

		if (scrollUI == null)
		{
			scrollUI = FindObjectOfType<ScrollRectSnap_CS> ();
		}

		_CacheCharacterName ();
	}

	void _CacheCharacterName()
	{
		characterMap = new Dictionary<string, Character> ();
		foreach (Character item in characters)
		{
			// Keys are lowercased, and Dictionary.Add throws on a repeated key, so two keys that
			// differ only in case stop the map from being built.
			characterMap.Add (item.keyStore.ToLower (), item);
		}
	}

	public void UnlockCharacterButton()
	{
		if (isUnlocking == false)
		{
			// Each case reads the character again from the scroll UI's static selectedCharacterID.
			switch (scrollUI.GetCharacterWithIndex (ScrollRectSnap_CS.selectedCharacterID).typeExchange)
			{
			case TypeExchange.Coin:
				if (CoinTable.instance.CanBuy(scrollUI.GetCharacterWithIndex (ScrollRectSnap_CS.selectedCharacterID).infinitePrice))
				{
					UnlockCharacterLocally(scrollUI.GetCharacterWithIndex (ScrollRectSnap_CS.selectedCharacterID).keyStore);
				}
				break;

			case TypeExchange.Money:
				Debug.LogWarning ("[CharacterShop] We no longer sell Character by IAP.");
				break;
				
			// The share cases only raise the static event, and only when it has a subscriber; this
			// method unlocks nothing on those paths.
			case TypeExchange.ShareFaceBook:
				if (unlockByFacebook != null)
				{
					unlockByFacebook ();
				}
				break;

			case TypeExchange.ShareTwitter:
				if (unlockByTwitter != null)
				{
					unlockByTwitter ();
				}
				break;
			}
		}
	}

	public void UnlockPurchasedCharacter(string productID)
	{
		int index = 0;
		foreach (Character character in characters ) {
			// An empty key is skipped because every string contains the empty string.
			if (character.keyStore != string.Empty) {
				// A product ID such as "pack.knight" matches the key "Knight"; the first match in
				// list order wins.
				if (productID.Contains(character.keyStore.ToLower())) {
					UnlockCharacterLocally(characters[index].keyStore);
					return;
				}
			}
			index++;
		}
	}

	public void UnlockCharacterLocally(string characterID) 
	{
		if (characters != null)
		{
			DataManager.instance.UnlockCharacter (characterID);
		}
		else
		{
			// When it throws, unlockComplete is not raised.
			throw new UnityException ();
		}

		if (unlockComplete != null)
		{
			unlockComplete ();
		}
	}

	// Get Character Object with character input key
	public GameObject GetCharacterWithKey (string key)
	{
		key = key.ToLower ();
		if (characterMap.ContainsKey (key))
		{
			return characterMap [key].character;
		}
		// An unknown key falls back to the first character's prefab.
		return characters [0].character;
	}
}
