/*
 * Easy Save 3 serializer for GrassCarDataTemplate that writes carLevel and grassCapacity as named
 * int properties and reads them back by name into an existing or newly built instance. The array
 * serializer takes the element serializer from its static Instance when constructed, and that
 * field stays null until the element serializer's constructor has run.
 */
using UnityEngine;
using System;
using ES3Internal;

namespace ES3Types
{
[UnityEngine.Scripting.Preserve]
[ES3PropertiesAttribute(new string[]{"carLevel", "grassCapacity"})]
public class ES3UserType_GrassCarDataTemplate : ES3ObjectType
{
	public static ES3Type Instance = null;

	public ES3UserType_GrassCarDataTemplate() : base(typeof(Mowing.DataTemplate.GrassCarDataTemplate))
	{
		Instance = this;
		priority = 1;
	}
	

	protected override void WriteObject(object obj, ES3Writer writer)
	{
		var instance = (Mowing.DataTemplate.GrassCarDataTemplate)obj;
		
		writer.WriteProperty("carLevel", instance.carLevel, ES3Type_int.Instance);
		writer.WriteProperty("grassCapacity", instance.grassCapacity, ES3Type_int.Instance);
	}

	protected override void ReadObject<T>(ES3Reader reader, object obj)
	{
		var instance = (Mowing.DataTemplate.GrassCarDataTemplate)obj;
		foreach(string propertyName in reader.Properties)
		{
			switch(propertyName)
			{
				
				case "carLevel":
					instance.carLevel = reader.Read<System.Int32>(ES3Type_int.Instance);
					break;
				case "grassCapacity":
					instance.grassCapacity = reader.Read<System.Int32>(ES3Type_int.Instance);
					break;
				// Names other than the two known ones are skipped, so the reader moves past their
				// values to the next property.
				default:
					reader.Skip();
					break;
			}
		}
	}

	protected override object ReadObject<T>(ES3Reader reader)
	{
		var instance = new Mowing.DataTemplate.GrassCarDataTemplate();
		ReadObject<T>(reader, instance);
		return instance;
	}
}


	public class ES3UserType_GrassCarDataTemplateArray : ES3ArrayType
	{
		public static ES3Type Instance;

		public ES3UserType_GrassCarDataTemplateArray() : base(typeof(Mowing.DataTemplate.GrassCarDataTemplate[]), ES3UserType_GrassCarDataTemplate.Instance)
		{
			Instance = this;
		}
	}
}
