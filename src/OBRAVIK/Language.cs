namespace OBRAVIK
{
    //table表的语言类型
    public enum Language
    {
        /// <summary>
        /// The order sets each member's number. Appending before Max keeps existing values stable.
        /// </summary>
        English, //英语
        ChineseSimplified,//中文
        ChineseTraditional,//中文繁体
        Spanish,//西班牙语
        Portuguese,//葡萄牙语
        Brazil,//巴西
        German,//德国
        /// <summary>
        /// Max counts the languages and is not a language itself.
        /// </summary>
        Max,
    }
}
