using System.IO;
using Newtonsoft.Json;
using UnityEngine;

/// <summary>
/// Awake loads the saved game from persistentDataPath, or starts a new one. Save writes it back as JSON.
/// </summary>
public class GameDataManager : MonoBehaviour
{
	public	static	GameDataManager	Instance;

	public	GameData				gameData;

	string	SavePath	{ get { return Path.Combine(Application.persistentDataPath, "gameData.json"); } }

	void Awake()
	{
		Instance = this;
		if(File.Exists(SavePath))
		{
			// Replace, so the saved lists are not added to the new game's defaults.
			JsonSerializerSettings t_settings = new JsonSerializerSettings() { ObjectCreationHandling = ObjectCreationHandling.Replace };
			gameData = JsonConvert.DeserializeObject<GameData>(File.ReadAllText(SavePath), t_settings);
		}
		else
		{
			gameData = new GameData();
		}
	}

	public	void Save()
	{
		Directory.CreateDirectory(Application.persistentDataPath);
		File.WriteAllText(SavePath, JsonConvert.SerializeObject(gameData));
	}
}
