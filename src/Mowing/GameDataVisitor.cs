/*
 * Reads and edits save entries one key at a time. Each DataVisitor loads the value stored under
 * TargetDataKey from a SaveAdapter and copies it into the public field that matches its runtime
 * type. It records that type in m_CurrentDataType, and SetData later uses it to pick which field
 * to write back before flushing the adapter. GetData must therefore run for the current key before
 * SetData; otherwise the recorded kind may be Null and nothing is written, or it may belong to a
 * previous key.
 */
using DORLABEX;
using DORLABEX.Saving;
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Mowing
{
    public class GameDataVisitor
    {
        /// <summary>
        /// Each visitor holds its own key, loaded value and edit fields.
        /// </summary>
        public List<DataVisitor> visitors = new List<DataVisitor>();

        /// <summary>
        /// With init true the list starts with one visitor; with false it starts empty.
        /// </summary>
        public GameDataVisitor(bool init)
        {
            if(init)
            {
                visitors.Add(new DataVisitor());
            }
        }

        [Serializable]
        public class DataVisitor
        {

            /// <summary>
            /// Kind tag that SetTypeData sets on read and SetData switches on to write. Null means
            /// nothing is loaded, and saving then writes nothing.
            /// </summary>
            public enum DataContainerType
            {
                Null,
                String,
                Int,
                Vector3,
                Float,
                HugeNum,
                Double,
                Bool,
                UserInfo,
                DateTime,
                GrassHouseInfo,
                GrassCarInfo,
                BreedingInfo
            }
            /// <summary>
            /// Makes Init idempotent, so a second call keeps the adapter chosen first.
            /// </summary>
            private bool _isInited = false;

            /// <summary>
            /// While playing, this is the adapter from DataManager's save data, so edits go to the
            /// running game's data. When not playing, it is a separate adapter over gameData.sav.
            /// </summary>
            private SaveAdapter _api;
            /// <summary>
            /// This is the last value loaded. SetData passes it along, but the write path ignores
            /// it and reads the m_ fields instead.
            /// </summary>
            private object _currentData;
            /// <summary>
            /// Status text that GetData rewrites with the key name and whether a value was found.
            /// </summary>
            private string _boxInfo = "选择键值读取或修改数据";

            /// <summary>
            /// 目标Key
            /// </summary>
            public DataTemplateSaveKey TargetDataKey;

            /// <summary>
            /// 枚举值，用于识别当前数据类型
            /// </summary>
            public DataContainerType m_CurrentDataType;

            /// <summary>
            /// String数据
            /// </summary>
            public string m_StringData;

            /// <summary>
            /// int数据
            /// </summary>
            public int m_IntData;

            /// <summary>
            /// Vector3数据
            /// </summary>

            public Vector3 m_V3Data;

            /// <summary>
            /// float数据
            /// </summary>

            public float m_FloatData;

            /// <summary>
            /// Huge Number数据
            /// </summary>
            public string m_HugeNumData;

            /// <summary>
            /// double数据
            /// </summary>

            public double m_DoubleData;

            /// <summary>
            /// bool数据
            /// </summary>
            public bool m_BoolData;

            /// <summary>
            /// 公共用户信息
            /// </summary>
            public DataTemplate.PlayerDataTemplate m_PlayerInfoData;

            /// <summary>
            /// 时间数据
            /// </summary>
            public string m_DateTimeData;

            /// <summary>
            /// 棉花模块；草房布局数据
            /// </summary>
            public DataTemplate.GrassHouseDataTemplate m_GrassHouseData;

            /// <summary>
            /// 棉花模块；货车数据
            /// </summary>
            public DataTemplate.GrassCarDataTemplate m_GrassCarData;

            /// <summary>
            /// 养殖模块；草房布局数据
            /// </summary>
            public DataTemplate.BreedingDataTemplate m_BreedingData;

            /// <summary>
            /// Calling Init here sets _api before GetData or SetData can be used.
            /// </summary>
            public DataVisitor()
            {
                Init();
            }

            public void Init()
            {
                if(_isInited)
                {
                    return;
                }
                // Application.isPlaying decides which adapter this visitor reads and writes.
                if (Application.isPlaying)
                {
                    _api = DataManager.Instance.GetSaveData().adapter;
                }
                else
                {
                    _api = new SaveAdapter("gameData.sav", "00000000000000000000000000000000", true);
                }
                _isInited = true;
            }

            public void GetData()
            {
                // The lookup uses the enum member's name as the key. When nothing is stored, the
                // m_ fields and the kind keep their old values and only the status text changes.
                if (_api.TryGet(TargetDataKey.ToString(), out object tmpData))
                {
                    SetTypeData(tmpData);
                    _boxInfo = TargetDataKey.ToString() + "加载到数据";
                }
                else
                {
                    _boxInfo = TargetDataKey.ToString() + "未加载到对应数据";
                }
            }

            /// <summary>
            /// 编辑器界面设置数据信息
            /// </summary>
            public void SetData()
            {
                // With isSaveData true, the data argument is unused: the written value comes from
                // the m_ field selected by m_CurrentDataType. Flush runs after every save.
                SetTypeData(_currentData, true);
                _api.Flush();
            }

            /// <summary>
            /// Resets the kind before loading. If the new key has no stored value, a following
            /// SetData then writes nothing instead of writing the previous key's field under the
            /// new key.
            /// </summary>
            private void OnSaveKeyChanged()
            {
                m_CurrentDataType = DataContainerType.Null;
                GetData();
            }

            /// <summary>
            /// 将所有类型数据集合到当前类中，便于类观察和编辑
            /// </summary>
            public void SetTypeData(object data, bool isSaveData = false)
            {
                if (!isSaveData)
                {
                    _currentData = data;

                    // Type matching compares simple type names, and the first matching branch
                    // wins. A value of any other type is still kept in _currentData but leaves
                    // m_CurrentDataType unchanged.
                    if (_currentData.GetType().Name == typeof(string).Name)
                    {
                        m_StringData = _currentData.ToString();
                        m_CurrentDataType = DataContainerType.String;
                    }
                    else if (_currentData.GetType().Name == typeof(int).Name)
                    {
                        m_IntData = (int)_currentData;
                        m_CurrentDataType = DataContainerType.Int;
                    }

                    else if (_currentData.GetType().Name == typeof(Vector3).Name)
                    {
                        m_V3Data = (Vector3)_currentData;
                        m_CurrentDataType = DataContainerType.Vector3;
                    }
                    else if (_currentData.GetType().Name == typeof(float).Name)
                    {
                        m_FloatData = (float)_currentData;
                        m_CurrentDataType = DataContainerType.Float;
                    }
                    else if (_currentData.GetType().Name == typeof(double).Name)
                    {
                        m_DoubleData = (double)_currentData;
                        m_CurrentDataType = DataContainerType.Double;
                    }
                    else if (_currentData.GetType().Name == typeof(bool).Name)
                    {
                        m_BoolData = (bool)_currentData;
                        m_CurrentDataType = DataContainerType.Bool;
                    }
                    else if (_currentData.GetType().Name == typeof(DataTemplate.PlayerDataTemplate).Name)
                    {
                        m_PlayerInfoData = (DataTemplate.PlayerDataTemplate)_currentData;
                        m_CurrentDataType = DataContainerType.UserInfo;
                    }

                    else if (_currentData.GetType().Name == typeof(DateTime).Name)
                    {
                        // DateTime is held as text and parsed back on save with
                        // Convert.ToDateTime, which uses the current culture. An edit that does
                        // not parse makes the save throw FormatException.
                        m_DateTimeData = _currentData.ToString();
                        m_CurrentDataType = DataContainerType.DateTime;
                    }
                    else if (_currentData.GetType().Name == typeof(DataTemplate.GrassHouseDataTemplate).Name)
                    {
                        m_GrassHouseData = (DataTemplate.GrassHouseDataTemplate)_currentData;
                        m_CurrentDataType = DataContainerType.GrassHouseInfo;
                    }
                    else if (_currentData.GetType().Name == typeof(DataTemplate.GrassCarDataTemplate).Name)
                    {
                        m_GrassCarData = (DataTemplate.GrassCarDataTemplate)_currentData;
                        m_CurrentDataType = DataContainerType.GrassCarInfo;
                    }

                    else if (_currentData.GetType().Name == typeof(DataTemplate.BreedingDataTemplate).Name)
                    {
                        m_BreedingData = (DataTemplate.BreedingDataTemplate)_currentData;
                        m_CurrentDataType = DataContainerType.BreedingInfo;
                    }
                }
                else
                {
                    // Write path: stores the field for the recorded kind under the same key. For
                    // Null, no case matches and nothing is set.
                    switch (m_CurrentDataType)
                    {
                        case DataContainerType.String:
                            _api.Set(TargetDataKey.ToString(), m_StringData);
                            break;
                        case DataContainerType.Int:
                            _api.Set(TargetDataKey.ToString(), m_IntData);
                            break;
                        case DataContainerType.Vector3:
                            _api.Set(TargetDataKey.ToString(), m_V3Data);
                            break;
                        case DataContainerType.Float:
                            _api.Set(TargetDataKey.ToString(), m_FloatData);
                            break;
                        case DataContainerType.Double:
                            _api.Set(TargetDataKey.ToString(), m_DoubleData);
                            break;
                        case DataContainerType.Bool:
                            _api.Set(TargetDataKey.ToString(), m_BoolData);
                            break;
                        case DataContainerType.UserInfo:
                            _api.Set(TargetDataKey.ToString(), m_PlayerInfoData);
                            break;
                        case DataContainerType.DateTime:
                            _api.Set(TargetDataKey.ToString(), Convert.ToDateTime(m_DateTimeData));
                            break;
                        case DataContainerType.GrassHouseInfo:
                            _api.Set(TargetDataKey.ToString(), m_GrassHouseData);
                            break;
                        case DataContainerType.GrassCarInfo:
                            _api.Set(TargetDataKey.ToString(), m_GrassCarData);
                            break;
                        case DataContainerType.BreedingInfo:
                            _api.Set(TargetDataKey.ToString(), m_BreedingData);
                            break;
                    }
                }
            }

            /// <summary>
            /// This is a plain cast, so a mismatched T throws InvalidCastException. Unboxing also
            /// needs the exact value type; for example, a boxed int requested as long fails.
            /// </summary>
            public T GetTypeData<T>(object data)
            {
                return (T)data;
            }
        }
    }
}
