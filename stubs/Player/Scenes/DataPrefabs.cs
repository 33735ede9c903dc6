// Stand-in for the data prefabs of the Resources folder: the table container, the zone controller, one board piece a element image and the element atlases (blank squares).
using System.Collections.Generic;
using UnityEngine;

public static class DataPrefabs
{
	public static void Register()
	{
		EngineHost.RegisterAsset("Prefabs/QGameDataContainer", () =>
		{
			GameObject go = Build.Go("QGameDataContainer");
			QGameDataMgr mgr = go.AddComponent<QGameDataMgr>();
			mgr.m_assetGameColor = Build.Data("GameColor.csv");
			mgr.m_assetGameToolId = Build.Data("GameToolId.csv");
			mgr.m_assetPassInfo = Build.Data("Pass.csv");
			mgr.m_assetPassActivityInfo = Build.Data("PassActivity.csv");
			mgr.m_assetGameElementInfo = Build.Data("GameElement.csv");
			mgr.m_assetGameElementImgs = Build.Data("GameElementImg.csv");
			mgr.m_assetGameElementList = Build.Data("GameElementList.csv");
			mgr.m_assetGameLanguage = Build.Data("Language.csv");
			mgr.m_assetGameBoxTable = Build.Data("Box.csv");
			mgr.m_assetScenarioTable = Build.Data("Scenario.csv");
			mgr.m_assetGameRegisterTable = Build.Data("GameRegister.csv");
			mgr.m_assetGamePassNoviceTable = Build.Data("GamePassNovice.csv");
			mgr.m_assetGameNoviceTable = Build.Data("GameNovice.csv");
			mgr.m_assetGameGuideDialogTable = Build.Data("GuideDialog.csv");
			mgr.m_assetGameTextTableTable = Build.Data("GameText.csv");
			return go;
		});
		EngineHost.RegisterAsset("Prefabs/Game/ZoneDataController", () =>
		{
			GameObject go = Build.Go("ZoneDataController");
			go.AddComponent<MapZoneManager>();
			return go;
		});

		// Rows of the element image table: imgID,atlasName (header first).
		Dictionary<string, List<string>> atlases = new Dictionary<string, List<string>>();
		string[] rows = Build.Data("GameElementImg.csv").text.Split('\n');
		for (int i = 1; i < rows.Length; i++)
		{
			string[] cells = rows[i].Trim().Split(',');
			if (cells.Length < 2)
				continue;
			string img = cells[0], atlas = cells[1];
			if (!atlases.ContainsKey(atlas))
				atlases[atlas] = new List<string>();
			atlases[atlas].Add(img);
			EngineHost.RegisterAsset("Prefabs/Game/" + img, () =>
			{
				GameObject go = Build.Go(img);
				go.AddComponent<UISprite>();
				go.AddComponent<ZoneInfo>();
				go.AddComponent<BoxCollider>();
				go.AddComponent<UIButton>();
				go.AddComponent<UIDragScrollView>();
				return go;
			});
		}
		foreach (KeyValuePair<string, List<string>> pair in atlases)
		{
			List<string> imgs = pair.Value;
			string name = pair.Key;
			EngineHost.RegisterAsset("Art/GameElements/" + name, () =>
			{
				UIAtlas atlas = Build.Go(name).AddComponent<UIAtlas>();
				foreach (string img in imgs)
					atlas.spriteList.Add(new UISpriteData { name = img, width = 100, height = 100 });
				return atlas.gameObject;
			});
		}
	}
}
