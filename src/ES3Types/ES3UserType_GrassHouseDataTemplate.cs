/*
 * Easy Save 3 serializer for GrassHouseDataTemplate: level, grassCapacity and currentGrassAmount
 * are saved as named ints, and reading walks the stored names and assigns each matching field. The
 * companion array type is built on the Instance this class's constructor sets.
 */
using UnityEngine;
using System;
using ES3Internal;

namespace ES3Types
{
[UnityEngine.Scripting.Preserve]
[ES3PropertiesAttribute(new string[]{"level", "grassCapacity", "currentGrassAmount"})]
public class ES3UserType_GrassHouseDataTemplate : ES3ObjectType
{
	public static ES3Type Instance = null;

	public ES3UserType_GrassHouseDataTemplate() : base(typeof(Mowing.DataTemplate.GrassHouseDataTemplate))
	{
		Instance = this;
		priority = 1;
	}
	

	protected override void WriteObject(object obj, ES3Writer writer)
	{
		var instance = (Mowing.DataTemplate.GrassHouseDataTemplate)obj;
		
		// Write order is free, because ReadObject matches properties by name, not by position.
		writer.WriteProperty("level", instance.level, ES3Type_int.Instance);
		writer.WriteProperty("grassCapacity", instance.grassCapacity, ES3Type_int.Instance);
		writer.WriteProperty("currentGrassAmount", instance.currentGrassAmount, ES3Type_int.Instance);
	}

	protected override void ReadObject<T>(ES3Reader reader, object obj)
	{
		var instance = (Mowing.DataTemplate.GrassHouseDataTemplate)obj;
		foreach(string propertyName in reader.Properties)
		{
			switch(propertyName)
			{
				
				case "level":
					instance.level = reader.Read<System.Int32>(ES3Type_int.Instance);
					break;
				case "grassCapacity":
					instance.grassCapacity = reader.Read<System.Int32>(ES3Type_int.Instance);
					break;
				case "currentGrassAmount":
					instance.currentGrassAmount = reader.Read<System.Int32>(ES3Type_int.Instance);
					break;
				// Unrecognized names are skipped to keep the reader on the next property.
				default:
					reader.Skip();
					break;
			}
		}
	}

	protected override object ReadObject<T>(ES3Reader reader)
	{
		// Starts from a fresh instance, so any of the three properties absent from the data keeps
		// the value the constructor gives it.
		var instance = new Mowing.DataTemplate.GrassHouseDataTemplate();
		ReadObject<T>(reader, instance);
		return instance;
	}
}


	public class ES3UserType_GrassHouseDataTemplateArray : ES3ArrayType
	{
		public static ES3Type Instance;

		public ES3UserType_GrassHouseDataTemplateArray() : base(typeof(Mowing.DataTemplate.GrassHouseDataTemplate[]), ES3UserType_GrassHouseDataTemplate.Instance)
		{
			Instance = this;
		}
	}
}
