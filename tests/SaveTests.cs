/*
 * Checks the XML save round trip and the event and medal bookkeeping stored in it; every test uses
 * the save named dd, kept as dd.xml under dataPath/UserFile.
 */
using System.IO;
using UnityEngine;
using Xunit;

public class SaveTests : Host
{
	[Fact]
	public void XmlManagerWritesFindsReadsAndDeletesTheSave()
	{
		// Before anything is written, reading the save gives null rather than an empty object.
		Assert.Null(XmlManager.XmlToObject("dd", typeof(GameData)));
		Assert.True(XmlManager.ObjectToXml("dd", new GameData { Money = 500, UserName = "sdk", Language = "English" }, typeof(GameData)));
		Assert.True(File.Exists(Path.Combine(dataPath, "UserFile", "dd.xml")));
		Assert.True(XmlManager.XmlExist("dd"));
		GameData back = XmlManager.XmlToObject("dd", typeof(GameData));
		Assert.Equal(500, back.Money);
		Assert.Equal("sdk", back.UserName);
		Assert.True(XmlManager.DeleteXml("dd"));
		Assert.False(XmlManager.XmlExist("dd"));
		// Deleting the same save a second time reports false.
		Assert.False(XmlManager.DeleteXml("dd"));
	}

	[Fact]
	public void AddEventInfoStartsBothListsWhenThereIsNoSave()
	{
		GameHelp.AddEventInfo("eventName3", "tongpai");
		Assert.Equal("eventName3", Saved().eventName);
		Assert.Equal("tongpai", Saved().Medal);
	}

	[Fact]
	public void AddEventInfoAppendsANewEventAndKeepsTheBetterMedal()
	{
		// Seeds empty lists so the next two calls append instead of starting fresh.
		XmlManager.ObjectToXml("dd", new GameData { eventName = string.Empty, Medal = string.Empty }, typeof(GameData));
		GameHelp.AddEventInfo("eventName1", "mupai");
		GameHelp.AddEventInfo("eventName2", "yinpai");
		Assert.Equal("eventName1,eventName2", Saved().eventName);
		Assert.Equal("mupai,yinpai", Saved().Medal);

		// By these asserts the medals rank mupai, tongpai, yinpai, jinpai: a known event keeps its
		// place and only a higher medal replaces its stored one.
		GameHelp.AddEventInfo("eventName1", "tongpai");
		GameHelp.AddEventInfo("eventName2", "tongpai");
		Assert.Equal("eventName1,eventName2", Saved().eventName);
		Assert.Equal("tongpai,yinpai", Saved().Medal);

		GameHelp.AddEventInfo("eventName2", "jinpai");
		GameHelp.AddEventInfo("eventName2", "mupai");
		Assert.Equal("tongpai,jinpai", Saved().Medal);
	}
}
