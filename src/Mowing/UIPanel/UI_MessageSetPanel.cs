/*
 * Fills a list of device permissions and what each is used for. Awake caches the PersonInfoItem on
 * the item image, which acts as a hidden template. PreViewLoad builds six title and usage pairs
 * and clones the template once for each pair under the template's own parent, so the clones join
 * the same layout. The template stays inactive so only the filled clones show.
 */
using DORLABEX.View;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using DORLABEX.OhayooAdapter;
using System.Collections.Generic;

namespace Mowing.UIPanel
{
    [DisallowMultipleComponent]    
    public class UI_MessageSetPanel : ViewScriptBase
    {
        const string TAG = "UI_MessageSetPanel";
        [SerializeField] protected Image _refItemInfo;
        public Image refItemInfo { get { return _refItemInfo;} }
        
        PersonInfoItem _ItemInfo;
        /// <summary>
        /// PreViewLoad reads this cached component, so the template image must carry a
        /// PersonInfoItem.
        /// </summary>
        void Awake()
        {
            _ItemInfo = refItemInfo.GetComponent<PersonInfoItem>();
        }
        protected override void PreViewLoad()
        {
            base.PreViewLoad();
            List<Entity> data = new List<Entity>();
            data.Add(new Entity
            {
                title = "访问精准定位", usage = "向用户推荐可能感兴趣的内容/商业广告等信息、丰富信息推荐维度"
            });
            data.Add(new Entity
            {
                title = "访问粗略位置", usage = "向用户推荐可能感兴趣的内容/商业广告等信息、丰富信息推荐维度"
            });
            data.Add(new Entity
            {
                title = "读取电话状态(设备 IMSI/IMEI 号）", usage = "保障软件服务的安全运营及效率、完成广告和信息的推送和统计"
            });
            data.Add(new Entity
            {
                title = "读取外置存储器", usage = "用于存放广告下载的应用、读取图片/视频用于分享"
            });
            data.Add(new Entity
            {
                title = "写入外置存储器", usage = "用于存放广告下载的应用、读取图片/视频用于分享"
            });
            data.Add(new Entity
            {
                title = "应用软件列表", usage = "向用户推荐可能感兴趣的内容/商业广告等信息、丰富信息推荐维度"
            });
            PersonInfoItem template = _ItemInfo;
            // Hidden so that the unfilled template row never shows next to the clones.
            template.gameObject.SetActive(false);
            // Each run adds six more clones. Rows from earlier runs are not removed.
            foreach (var item in data)
            {
                // Each clone is created under the template's parent, so it inherits that
                // container's layout.
                PersonInfoItem personInfoItem = GameObject.Instantiate(template.gameObject,template.transform.parent).GetComponent<PersonInfoItem>();
                personInfoItem.gameObject.SetActive(true);
                personInfoItem.lable_Title.text = item.title;
                personInfoItem.lable_Info.text = item.usage;
            }
        }

        /// <summary>
        /// Plain title and usage pair that holds one row's text until it is copied into a clone.
        /// </summary>
        class Entity
        {
            public string title;
            public string usage;
        }
    }
}
