/*
 * Each member names a save key, and its Save attribute gives the stored type; the CodeGen
 * attribute names SaveData, a partial type in Mowing.DataTemplate whose accessors cover these five
 * keys.
 */
using DORLABEX.Saving;
using Mowing.DataTemplate;

[CodeGen("Assets/00_CutGrass/Scripts/DataTemplates/CodeGenerated/SaveData.cs", "SaveData", isPartialType = true, typeNamespace = "Mowing.DataTemplate")]
public enum DataTemplateSaveKey
{
	[Save(typeof(bool))]
	isInit,

	[Save(typeof(Mowing.DataTemplate.PlayerDataTemplate))]
	playerData,

	[Save(typeof(Mowing.DataTemplate.GrassHouseDataTemplate))]
	grassHouseData,

	[Save(typeof(Mowing.DataTemplate.GrassCarDataTemplate))]
	grassCarData,

	[Save(typeof(Mowing.DataTemplate.BreedingDataTemplate))]
	breedingData,
}
