using UnityEngine;

public class GoldAnimation : MonoBehaviour
{
	public	static	GoldAnimation	Instance;

	void Awake()
	{
		Instance = this;
	}

	/// <summary>
	/// Banks the gold into the saved game.
	/// </summary>
	public	void CreatedGold_MainView(System.Numerics.BigInteger p_gold)
	{
		GameDataManager.Instance.gameData.GOLD_COUNT += p_gold;
		GameDataManager.Instance.Save();
	}
}
