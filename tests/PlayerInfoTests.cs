/*
 * Checks how PlayerInfo keeps progress in a prefs file. Each launch points EngineHost at a prefs
 * file and clears PlayerInfo.instance, so PlayerInfo.Get builds a new player from that file. The
 * tests then compare values after a second launch over the same file, or after a launch over a new
 * one.
 */
using System;
using System.IO;
using UnityEngine;
using Xunit;

/// <summary>The player's progress kept in the prefs file across launches.</summary>
public class PlayerInfoTests
{
	static string NewFile()
	{
		// A new temp path per call from a Guid, so each test's prefs start empty.
		return Path.Combine(Path.GetTempPath(), "info-" + Guid.NewGuid().ToString("N") + ".prefs");
	}

	/// <summary>A launch over the prefs file: the prefs read anew and a fresh PlayerInfo.</summary>
	static PlayerInfo Launch(string file)
	{
		// PrefsFile is set before the instance is cleared, so the next Get reads the new file.
		EngineHost.PrefsFile = file;
		PlayerInfo.instance = null;
		return PlayerInfo.Get;
	}

	[Fact]
	public void ProgressIsKeptAcrossLaunches()
	{
		string file = NewFile();
		PlayerInfo p = Launch(file);
		p.EyeNum = 3;
		p.ClockNum = 4;
		p.CleanNum = 5;
		p.GlodNum = 120;
		p.PhysicalNum = 12;
		p.LastSignMonth = 6;
		p.LastSignDay = 15;
		p.TotalSignInDays = 7;
		p.ResignTimes = 2;
		p.LastResignMonth = 5;
		p.LastResignDay = 30;
		p.IsMute = true;
		p = Launch(file);
		Assert.Equal(new object[] { 3, 4, 5, 120, 12, 6, 15, 7, 2, 5, 30, true },
			new object[] { p.EyeNum, p.ClockNum, p.CleanNum, p.GlodNum, p.PhysicalNum, p.LastSignMonth, p.LastSignDay,
				p.TotalSignInDays, p.ResignTimes, p.LastResignMonth, p.LastResignDay, p.IsMute });
	}

	[Fact]
	public void SignInSettersIgnoreValuesOutOfRangeAndKeepTheOldOne()
	{
		string file = NewFile();
		PlayerInfo p = Launch(file);
		p.LastSignMonth = 12;
		// Rejected writes keep the old value: months 13 and 0 leave 12, day 32 leaves 31, day 0
		// leaves 1, ResignTimes 31 leaves 30, and totals 0 and 31 leave 30. ResignTimes 0 is
		// accepted.
		p.LastSignMonth = 13;
		p.LastSignMonth = 0;
		p.LastSignDay = 31;
		p.LastSignDay = 32;
		p.LastResignMonth = 1;
		p.LastResignMonth = 13;
		p.LastResignDay = 1;
		p.LastResignDay = 0;
		p.ResignTimes = 30;
		p.ResignTimes = 31;
		p.TotalSignInDays = 30;
		p.TotalSignInDays = 0;
		p.TotalSignInDays = 31;
		p = Launch(file);
		Assert.Equal(new[] { 12, 31, 1, 1, 30, 30 },
			new[] { p.LastSignMonth, p.LastSignDay, p.LastResignMonth, p.LastResignDay, p.ResignTimes, p.TotalSignInDays });
		p.ResignTimes = 0;
		Assert.Equal(0, Launch(file).ResignTimes);
	}

	[Fact]
	public void EnergyStartsFullAndIsCappedAt30()
	{
		PlayerInfo p = Launch(NewFile());
		Assert.Equal(30, p.PhysicalNum);
		// Writes above 30 store 30.
		p.PhysicalNum = 45;
		Assert.Equal(30, p.PhysicalNum);
		p.PhysicalNum = 29;
		Assert.Equal(29, p.PhysicalNum);
	}

	[Fact]
	public void DeviceNumberStaysTheSameAcrossLaunches()
	{
		string file = NewFile();
		string id = Launch(file).UserId;
		Assert.False(string.IsNullOrEmpty(id));
		Assert.Equal(id, Launch(file).UserId);
		// A new prefs file gets a different id, so the id is created once per file and then kept.
		Assert.NotEqual(id, Launch(NewFile()).UserId);
	}

	[Fact]
	public void TimeStepControllerKeepsItsTime()
	{
		string file = NewFile();
		Launch(file);
		Assert.Equal(0, new TimeStepController().UniversalTime);
		new TimeStepController().UniversalTime = 1700000000123;
		Launch(file);
		// A fresh file reads 0. The 13-digit value, beyond int range, comes back whole after a
		// relaunch.
		Assert.Equal(1700000000123, new TimeStepController().UniversalTime);
	}
}
