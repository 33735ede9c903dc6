/*
 * Tests of the CSV tables loaded into QGameDataMgr, of the reader and table classes behind them,
 * of the board pieces MapZoneManager builds from the image table, and of the pass stars PlayerInfo
 * keeps. Data() must run before QGameDataMgr.Get is read, because it registers the prefabs first.
 * NewPlayer() gives a player whose PlayerPrefs.Save writes to a new temp file. Tests that set the
 * current culture or log handlers restore them in finally blocks, because those are process-wide.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using Xunit;

/// <summary>The data tables, the data container and the board pieces.</summary>
public class DataTests
{
	static QGameDataMgr Data()
	{
		DataPrefabs.Register();
		return QGameDataMgr.Get;
	}

	static PlayerInfo NewPlayer()
	{
		Data();
		// A new temp path on each call means PlayerPrefs.Save in one test never writes to the file
		// another test saves to. Clearing the cached instance makes the next PlayerInfo.Get read
		// start from nothing.
		EngineHost.PrefsFile = Path.Combine(Path.GetTempPath(), "data-" + Guid.NewGuid().ToString("N") + ".prefs");
		PlayerInfo.instance = null;
		return PlayerInfo.Get;
	}

	[Fact]
	public void TablesLoadAsTheGameJoinsThem()
	{
		QGameDataMgr data = Data();
		var tables = new Dictionary<GAME_DATA_TYPE, string> {
			{ GAME_DATA_TYPE.eGameColor, "GameColor" }, { GAME_DATA_TYPE.eGameToolId, "GameToolId" }, { GAME_DATA_TYPE.ePass, "Pass" },
			{ GAME_DATA_TYPE.ePassActivity, "PassActivity" }, { GAME_DATA_TYPE.eGameElement, "GameElement" },
			{ GAME_DATA_TYPE.eGameElementImg, "GameElementImg" }, { GAME_DATA_TYPE.eLanguage, "Language" }, { GAME_DATA_TYPE.eBox, "Box" },
			{ GAME_DATA_TYPE.eScenario, "Scenario" }, { GAME_DATA_TYPE.eGameRegister, "GameRegister" },
			{ GAME_DATA_TYPE.eGamePassNovice, "GamePassNovice" }, { GAME_DATA_TYPE.eGuideDialog, "GuideDialog" }, { GAME_DATA_TYPE.eGameText, "GameText" } };
		foreach (var table in tables)
		{
			// Trimming drops the trailing newline, and the header line is subtracted. A file with
			// a header and 12 rows splits into 13 lines, so 12 values are expected. This only
			// holds while no cell has a quoted line break.
			string[] lines = File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "Data", table.Value + ".csv")).Trim().Split('\n');
			Assert.Equal(lines.Length - 1, data.GetValues<object>(table.Key).Length);
		}

		QDataPassItem pass = data.FindPassData(5);
		Assert.Equal(new[] { 3, 4, 4 }, pass.round);
		// SumCount is the total of the rounds: 3 + 4 + 4 = 11.
		Assert.Equal(11, pass.SumCount);
		// Colour channels are stored as 0 to 255 and divided by 255, so 70 reads as about 0.2745.
		// The check uses four decimals.
		Assert.Equal(70 / 255f, pass.colors[1].color.r, 4);
		Assert.Equal(new[] { ITEM_TYPE.gold, ITEM_TYPE.eye, ITEM_TYPE.clock }, pass.awards[2].types);
		Assert.Equal(new[] { 20, 1, 1 }, pass.awards[2].nums);
		Assert.Equal(ITEM_TYPE.code, data.FindPassActivityData(101).awards[0].types[1]);
		Assert.Equal(new[] { GAME_DATA_ARRAY.apple, GAME_DATA_ARRAY.flower }, data.FindGameElement(2041).elementTypes);
		Assert.Contains("2041", data.GetGameElements(GAME_DATA_ARRAY.flower));
		Assert.Equal("苹果", QDataGameElement.GetTypeLanguage(GAME_DATA_ARRAY.apple));
		QGameGuideDialog dialog = data.FindValue<QGameGuideDialog>(GAME_DATA_TYPE.eGuideDialog, 110035);
		// Following nextID from entry 110035 reaches an entry marked as the end of that dialog.
		Assert.True(data.FindValue<QGameGuideDialog>(GAME_DATA_TYPE.eGuideDialog, dialog.nextID).isOver);
		Assert.Equal(60, data.FindBox(75006).needCode);
	}

	[Fact]
	public void ZoneManagerHoldsAPieceForEveryImage()
	{
		QGameDataMgr data = Data();
		MapZoneManager zones = MapZoneManager.Get;
		Assert.Equal(data.GetGameElementImgs().Length, zones.getCount);
		foreach (QDataGameElementImg img in data.GetGameElementImgs())
		{
			UISprite sprite = zones.getZone(img.imgID).GetComponent<UISprite>();
			Assert.Equal(img.imgID, sprite.spriteName);
			Assert.Equal(img.atlasName, sprite.atlas.name);
			UISpriteData square = sprite.atlas.GetSprite(img.imgID);
			// The sprite keeps the atlas square's width-to-height ratio, so that setting a width
			// alone fixes the height.
			Assert.Equal(square.width / (float)square.height, sprite.aspectRatio);
		}
		// The board scales a piece to its element's width; the atlas aspect gives the height.
		foreach (QDataGameElement element in data.GetValues<QDataGameElement>(GAME_DATA_TYPE.eGameElement))
		{
			ZoneInfo zone = zones.getZone(element.imgID);
			zone.setPixel(element.xPixel);
			Assert.Equal(element.xPixel, zone.width);
			Assert.Equal(element.xPixel, zone.height);
			// setPixel sets both sides to xPixel. Measured in 80-pixel cells, a piece wider than
			// 80 takes 2 cells and any other takes 1; for example, 120 gives 2 and 80 gives 1.
			Assert.Equal(element.xPixel > 80 ? 2 : 1, zone.getCellNum(80));
		}
	}

	[Fact]
	public void DataTableKeepsFirstRowOfAKeyAndSkipsBadRows()
	{
		QGameDataTable table = new QGameDataTable(GAME_DATA_TYPE.eScenario,
			new TextAsset("\uFEFFID,isOver,right,word\r\n1,1,0,first\r\n1,0,0,second\r\n2,x,0,bad\r\n3,0,1,\"a,b\"\r\n"));
		Assert.Equal("first", ((QScenarioData)table.FindData(1)).word);
		Assert.Null(table.FindData(2));
		Assert.Equal("a,b", ((QScenarioData)table.FindData(3)).word);
		Assert.Equal(2, table.GetCount());

		// A table built with no asset holds nothing, and it answers false to a later Load even
		// when the text is valid.
		QGameDataTable missing = new QGameDataTable(GAME_DATA_TYPE.eScenario, null);
		Assert.False(missing.Load(GAME_DATA_TYPE.eScenario, new TextAsset("ID,isOver\n1,0\n2,0")));
		Assert.Equal(0, missing.GetCount());
	}

	[Fact]
	public void DecimalsReadWithAPointWhateverTheDeviceLocale()
	{
		System.Globalization.CultureInfo culture = System.Globalization.CultureInfo.CurrentCulture;
		// German formats use a comma for the decimal separator, so these asserts show that "127.5"
		// and "0.5" are parsed without the current culture.
		System.Globalization.CultureInfo.CurrentCulture = new System.Globalization.CultureInfo("de-DE");
		try
		{
			QGameDataTable table = new QGameDataTable(GAME_DATA_TYPE.eGameColor, new TextAsset("ID,r,g,b\n1,127.5,0,255\n"));
			Assert.Equal(127.5f / 255, ((GameColor)table.FindData(1)).color.r, 4);
			QCsvReader reader = new QCsvReader();
			reader.Load(new TextAsset("ID,f\n1,0.5\n"));
			Assert.Equal(0.5f, reader.GetDataByFloat(reader.Find(1), "f"));
		}
		finally { System.Globalization.CultureInfo.CurrentCulture = culture; }
	}

	[Fact]
	public void RandomElementTypeIsAnOrdinaryUnfilteredType()
	{
		QGameDataMgr data = Data();
		for (int i = 0; i < 200; i++)
		{
			GAME_DATA_ARRAY type = data.RandomElementType();
			Assert.NotEqual(GAME_DATA_ARRAY.none, type);
			// Across 200 draws the result is never none and never one of the special GameTypes.
			Assert.DoesNotContain(type, GameDataArray.GameTypes);
		}
		// When these seven are excluded, ball is the only type the method returns.
		GAME_DATA_ARRAY[] allButBall = { GAME_DATA_ARRAY.apple, GAME_DATA_ARRAY.flower, GAME_DATA_ARRAY.fish, GAME_DATA_ARRAY.bird,
			GAME_DATA_ARRAY.cup, GAME_DATA_ARRAY.hat, GAME_DATA_ARRAY.shoe };
		for (int i = 0; i < 20; i++)
			Assert.Equal(GAME_DATA_ARRAY.ball, data.RandomElementType(allButBall));
	}

	[Fact]
	public void CsvReaderReadsColumnsAndFailsOnARepeatedKey()
	{
		QCsvReader reader = new QCsvReader();
		// Row 2 has only two cells. Its missing n reads as 0, and a column the header lacks reads
		// as an empty string.
		Assert.True(reader.Load(new TextAsset("\uFEFFID,name,n\n1,\"a,b\",5\n2,c\n")));
		Assert.Equal(2, reader.GetCount());
		ArrayList row = reader.Find(1);
		Assert.Equal("a,b", reader.GetDataByString(row, "name"));
		Assert.Equal(5, reader.GetDataByInt(row, "n"));
		Assert.Equal(0, reader.GetDataByInt(reader.Find(2), "n"));
		Assert.Equal(string.Empty, reader.GetDataByString(row, "other"));

		string errors = string.Empty;
		// Only error-level text is collected, so the repeated key 1 must both throw and log the
		// asset's name as an error.
		Action<string, LogType> log = (text, type) => errors += type == LogType.Error ? text : string.Empty;
		EngineHost.LogMessage += log;
		try
		{
			Assert.Throws<ArgumentException>(() => new QCsvReader().Load(new TextAsset("ID\n1\n1") { name = "Twice" }));
		}
		finally { EngineHost.LogMessage -= log; }
		Assert.Equal("Twice", errors);
	}

	[Fact]
	public void PassStarOnlyRisesAndMovesTheMatchingMaximum()
	{
		PlayerInfo player = NewPlayer();
		// A star is stored only when it beats the old one: 2 then 1 keeps 2, and 0 is refused.
		// MaxPassID stays 3 after pass 2 gets its star, and activity ID 102 moves only
		// MaxPassActivityID. The maximum is also written to PlayerPrefs under MaxPassID.
		Assert.True(player.SetPassStar(3, 2));
		Assert.False(player.SetPassStar(3, 1));
		Assert.Equal(2, player.GetPassStar(3));
		Assert.True(player.SetPassStar(2, 3));
		Assert.False(player.SetPassStar(5, 0));
		Assert.Equal(3, player.MaxPassID);
		Assert.True(player.SetPassStar(102, 1));
		Assert.Equal(102, player.MaxPassActivityID);
		Assert.Equal(3, PlayerPrefs.GetInt("MaxPassID"));
	}

	[Fact]
	public void CleanPassActivityForgetsOnlyTheEvent()
	{
		PlayerInfo player = NewPlayer();
		player.SetPassStar(4, 3);
		player.SetPassStar(101, 3);
		player.ActivitySumCodes = 20;
		player.IsInActivityParty = true;
		player.GetBox2Reward = 1;
		player.CleanPassActivity();
		// The asserts read a newly obtained player, not the object that was changed.
		// CleanPassActivity must clear the event's star, maximum, codes, party flag and box
		// reward, and keep normal pass 4.
		PlayerInfo.instance = null;
		player = PlayerInfo.Get;
		Assert.Equal(0, player.GetPassStar(101));
		Assert.Equal(0, player.MaxPassActivityID);
		Assert.Equal(0, player.ActivitySumCodes);
		Assert.False(player.IsInActivityParty);
		Assert.Equal(0, player.GetBox2Reward);
		Assert.Equal(3, player.GetPassStar(4));
		Assert.Equal(4, player.MaxPassID);
	}
}
