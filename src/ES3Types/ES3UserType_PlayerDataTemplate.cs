/*
 * Easy Save 3 serializer for PlayerDataTemplate covering five int fields: playerLevel, playerExp,
 * goldCoin, grassAmount and grassCapacity. WriteObject emits each under its field name. The two
 * ReadObject overloads share one path: the overload without an object builds a new one and hands
 * it to the fill-in overload. An array serializer for PlayerDataTemplate[] is built from the
 * element serializer's static Instance.
 */
using UnityEngine;
using System;
using ES3Internal;

namespace ES3Types
{
[UnityEngine.Scripting.Preserve]
[ES3PropertiesAttribute(new string[]{"playerLevel", "playerExp", "goldCoin", "grassAmount", "grassCapacity"})]
public class ES3UserType_PlayerDataTemplate : ES3ObjectType
{
	public static ES3Type Instance = null;

	public ES3UserType_PlayerDataTemplate() : base(typeof(Mowing.DataTemplate.PlayerDataTemplate))
	{
		Instance = this;
		priority = 1;
	}
	

	protected override void WriteObject(object obj, ES3Writer writer)
	{
		var instance = (Mowing.DataTemplate.PlayerDataTemplate)obj;
		
		writer.WriteProperty("playerLevel", instance.playerLevel, ES3Type_int.Instance);
		writer.WriteProperty("playerExp", instance.playerExp, ES3Type_int.Instance);
		writer.WriteProperty("goldCoin", instance.goldCoin, ES3Type_int.Instance);
		writer.WriteProperty("grassAmount", instance.grassAmount, ES3Type_int.Instance);
		writer.WriteProperty("grassCapacity", instance.grassCapacity, ES3Type_int.Instance);
	}

	protected override void ReadObject<T>(ES3Reader reader, object obj)
	{
		var instance = (Mowing.DataTemplate.PlayerDataTemplate)obj;
		// Only properties present in the data are assigned; for example, data holding just
		// goldCoin = 50 sets goldCoin and leaves the other four fields of obj as they were.
		foreach(string propertyName in reader.Properties)
		{
			switch(propertyName)
			{
				
				case "playerLevel":
					instance.playerLevel = reader.Read<System.Int32>(ES3Type_int.Instance);
					break;
				case "playerExp":
					instance.playerExp = reader.Read<System.Int32>(ES3Type_int.Instance);
					break;
				case "goldCoin":
					instance.goldCoin = reader.Read<System.Int32>(ES3Type_int.Instance);
					break;
				case "grassAmount":
					instance.grassAmount = reader.Read<System.Int32>(ES3Type_int.Instance);
					break;
				case "grassCapacity":
					instance.grassCapacity = reader.Read<System.Int32>(ES3Type_int.Instance);
					break;
				// Skipping an unknown name consumes its value, so the next loop step reads a
				// property name.
				default:
					reader.Skip();
					break;
			}
		}
	}

	protected override object ReadObject<T>(ES3Reader reader)
	{
		var instance = new Mowing.DataTemplate.PlayerDataTemplate();
		ReadObject<T>(reader, instance);
		return instance;
	}
}


	public class ES3UserType_PlayerDataTemplateArray : ES3ArrayType
	{
		public static ES3Type Instance;

		public ES3UserType_PlayerDataTemplateArray() : base(typeof(Mowing.DataTemplate.PlayerDataTemplate[]), ES3UserType_PlayerDataTemplate.Instance)
		{
			Instance = this;
		}
	}
}
