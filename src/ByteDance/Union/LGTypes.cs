/*
 * Declares two enums: ad placement scene kinds numbered zero to eleven, and a pass, reject or
 * unknown result for sensitive-word checks.
 */
using System.Runtime.CompilerServices;
using ByteDance.Union;

namespace ByteDance.Union

{
    public enum LGRitScenesType
    {
        /// <summary>
        /// Zero is the custom scene; the home and game scenes take fixed values one to eleven.
        /// </summary>
        CUSTOMIZE_SCENES = 0,

        //首页类型
        HOME_OPEN_BONUS = 1,

        HOME_SVIP_BONUS = 2,

        HOME_GET_PROPS = 3,

        HOME_TRY_PROPS = 4,

        HOME_GET_BONUS = 5,

        HOME_GIFT_BONUS = 6,

        GAME_START_BONUS = 7,

        GAME_REDUCE_WAITING = 8,

        GAME_MORE_OPPORTUNITIES = 9,

        GAME_FINISH_REWARDS = 10,

        GAME_GIFT_BONUS = 11
    }

    public enum SensitiveWordsEnum
    {
        /// <summary>
        /// 通过
        /// </summary>
        PASS = 1, //通过

        /// <summary>
        /// 拒绝
        /// </summary>
        REJIECT = 2, //拒绝

        /// <summary>
        /// Follows reject as 3, so the members run one to three and a default-initialized value
        /// matches no named member.
        /// </summary>
        UNKNOW = 3,
    }

}
