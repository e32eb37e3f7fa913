/*
 * Wraps a SaveAdapter with typed accessors for five keys, breedingData, grassCarData,
 * grassHouseData, isInit and playerData, and declares the small car record stored under
 * grassCarData. Each key follows one pattern: a property whose getter goes through OrDefault and
 * whose setter writes to both the adapter and the memory copy, a Query that reports whether a
 * value is available, an Exists check that asks the adapter directly, and a Remove that drops both
 * copies. Flush, Clear and Delete act on the whole store.
 */
using System;
using System.Collections.Generic;
using Mowing.DataTemplate;
using UnityEngine;

namespace Mowing.DataTemplate
{
/// <summary>
/// Keeps an in-memory copy and a loaded flag per key, so the adapter is read at most once per key
/// until that key is removed or the data is cleared or deleted.
/// </summary>
public class SaveData
{
	/// <summary>
	/// Created once in the constructor and never replaced; every accessor goes through it.
	/// </summary>
	private DORLABEX.Saving.SaveAdapter _api;
	public DORLABEX.Saving.SaveAdapter adapter { get { return _api; } }

	private BreedingDataTemplate _mem_breedingData; private bool _loaded_breedingData;

	public BreedingDataTemplate breedingData { 
		// Passes a null default to OrDefault; a caller wanting a fresh template on first load must
		// call breedingDataOrDefault with one.
		get { return breedingDataOrDefault(default); }

		set { 
			_api.Set("breedingData", value);
			_mem_breedingData = value;
			_loaded_breedingData = true;
		}
	}

	public BreedingDataTemplate breedingDataOrDefault(BreedingDataTemplate defaultValue) {
		// defaultValue matters only on the first read: once the flag is set, the cached value,
		// even null, is returned and later defaults are ignored.
		if(!_loaded_breedingData) {
			_mem_breedingData = _api.Get("breedingData", defaultValue);
			_loaded_breedingData = true;
		}

		return _mem_breedingData;
	}

	public bool breedingDataQuery(out BreedingDataTemplate value) {
		// A cached value counts as found even if it came from a default, so after an OrDefault
		// load Query returns true for a key the adapter lacks.
		if(_loaded_breedingData) {
			value = _mem_breedingData;
			return true;
		}

		if(_api.TryGet("breedingData", out value)) {
			_mem_breedingData = value;
			_loaded_breedingData = true;
			return true;
		}

		// A failed lookup leaves the flag unset, so the next call asks the adapter again.
		value = null;
		return false;
	}

	/// <summary>
	/// Ignores the memory copy, so it can disagree with Query after an OrDefault load.
	/// </summary>
	public bool breedingDataExists() {
		return _api.HasKey("breedingData");
	}

	public void breedingDataRemove() {
		// Clearing the flag sends the next read back to the adapter.
		_loaded_breedingData = false;
		_mem_breedingData = default;
		_api.Remove("breedingData");
	}

	private GrassCarDataTemplate _mem_grassCarData; private bool _loaded_grassCarData;

	public GrassCarDataTemplate grassCarData { 
		get { return grassCarDataOrDefault(default); }

		set { 
			_api.Set("grassCarData", value);
			_mem_grassCarData = value;
			_loaded_grassCarData = true;
		}
	}

	public GrassCarDataTemplate grassCarDataOrDefault(GrassCarDataTemplate defaultValue) {
		if(!_loaded_grassCarData) {
			_mem_grassCarData = _api.Get("grassCarData", defaultValue);
			_loaded_grassCarData = true;
		}

		return _mem_grassCarData;
	}

	public bool grassCarDataQuery(out GrassCarDataTemplate value) {
		if(_loaded_grassCarData) {
			value = _mem_grassCarData;
			return true;
		}

		if(_api.TryGet("grassCarData", out value)) {
			_mem_grassCarData = value;
			_loaded_grassCarData = true;
			return true;
		}

		value = null;
		return false;
	}

	public bool grassCarDataExists() {
		return _api.HasKey("grassCarData");
	}

	public void grassCarDataRemove() {
		_loaded_grassCarData = false;
		_mem_grassCarData = default;
		_api.Remove("grassCarData");
	}

	private GrassHouseDataTemplate _mem_grassHouseData; private bool _loaded_grassHouseData;

	public GrassHouseDataTemplate grassHouseData { 
		get { return grassHouseDataOrDefault(default); }

		set { 
			_api.Set("grassHouseData", value);
			_mem_grassHouseData = value;
			_loaded_grassHouseData = true;
		}
	}

	public GrassHouseDataTemplate grassHouseDataOrDefault(GrassHouseDataTemplate defaultValue) {
		if(!_loaded_grassHouseData) {
			_mem_grassHouseData = _api.Get("grassHouseData", defaultValue);
			_loaded_grassHouseData = true;
		}

		return _mem_grassHouseData;
	}

	public bool grassHouseDataQuery(out GrassHouseDataTemplate value) {
		if(_loaded_grassHouseData) {
			value = _mem_grassHouseData;
			return true;
		}

		if(_api.TryGet("grassHouseData", out value)) {
			_mem_grassHouseData = value;
			_loaded_grassHouseData = true;
			return true;
		}

		value = null;
		return false;
	}

	public bool grassHouseDataExists() {
		return _api.HasKey("grassHouseData");
	}

	public void grassHouseDataRemove() {
		_loaded_grassHouseData = false;
		_mem_grassHouseData = default;
		_api.Remove("grassHouseData");
	}

	private bool _mem_isInit; private bool _loaded_isInit;

	public bool isInit { 
		// isInit falls back to false, where the template keys fall back to null.
		get { return isInitOrDefault(false); }

		set { 
			_api.Set("isInit", value);
			_mem_isInit = value;
			_loaded_isInit = true;
		}
	}

	public bool isInitOrDefault(bool defaultValue) {
		if(!_loaded_isInit) {
			_mem_isInit = _api.Get("isInit", defaultValue);
			_loaded_isInit = true;
		}

		return _mem_isInit;
	}

	public bool isInitQuery(out bool value) {
		if(_loaded_isInit) {
			value = _mem_isInit;
			return true;
		}

		if(_api.TryGet("isInit", out value)) {
			_mem_isInit = value;
			_loaded_isInit = true;
			return true;
		}

		value = default;
		return false;
	}

	public bool isInitExists() {
		return _api.HasKey("isInit");
	}

	public void isInitRemove() {
		_loaded_isInit = false;
		_mem_isInit = default;
		_api.Remove("isInit");
	}

	private PlayerDataTemplate _mem_playerData; private bool _loaded_playerData;

	public PlayerDataTemplate playerData { 
		get { return playerDataOrDefault(default); }

		set { 
			_api.Set("playerData", value);
			_mem_playerData = value;
			_loaded_playerData = true;
		}
	}

	public PlayerDataTemplate playerDataOrDefault(PlayerDataTemplate defaultValue) {
		if(!_loaded_playerData) {
			_mem_playerData = _api.Get("playerData", defaultValue);
			_loaded_playerData = true;
		}

		return _mem_playerData;
	}

	public bool playerDataQuery(out PlayerDataTemplate value) {
		if(_loaded_playerData) {
			value = _mem_playerData;
			return true;
		}

		if(_api.TryGet("playerData", out value)) {
			_mem_playerData = value;
			_loaded_playerData = true;
			return true;
		}

		value = null;
		return false;
	}

	public bool playerDataExists() {
		return _api.HasKey("playerData");
	}

	public void playerDataRemove() {
		_loaded_playerData = false;
		_mem_playerData = default;
		_api.Remove("playerData");
	}

	/// <summary>
	/// Key strings in alphabetical order, matching the literals each accessor uses.
	/// </summary>
	public static readonly string[] AllKeys = { 
		"breedingData",
		"grassCarData",
		"grassHouseData",
		"isInit",
		"playerData",
	};

	public SaveData(string path, string password, bool suppressTypeError) {
		_api = new DORLABEX.Saving.SaveAdapter(path, password, suppressTypeError);
	}

	public void Flush() {
		_api.Flush();
	}

	public void Clear() {
		_api.Clear();
		// Resets only the loaded flags, not the memory copies; each key is read from the adapter
		// again on its next access.
		_loaded_breedingData = _loaded_grassCarData = _loaded_grassHouseData = _loaded_isInit = _loaded_playerData = false;
	}

	public void Delete() {
		_api.DeleteFile();
		_loaded_breedingData = _loaded_grassCarData = _loaded_grassHouseData = _loaded_isInit = _loaded_playerData = false;
	}
}

    /// <summary>
    /// Car record stored under grassCarData; new instances start at level 1 with capacity 3000.
    /// </summary>
    [Serializable]
    public class GrassCarDataTemplate
    {
        public int carLevel = 1;
        public int grassCapacity = 3000;
    }
}
