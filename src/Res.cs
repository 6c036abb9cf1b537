/// <summary>
/// Screen resolution choices numbered from zero in declaration order, so RES_IOS_IPHONE_3 is 0 and
/// RES_AND_SD_CUSTOM is 14.
/// </summary>
public enum Res
{
    RES_IOS_IPHONE_3,
    RES_IOS_IPHONE_4,
    RES_IOS_IPHONE_5,
    RES_IOS_IPAD_1,
    RES_IOS_IPAD_3,
    RES_AND_1920x1080,
    RES_AND_1920x1020,
    RES_AND_1280x800,
    RES_AND_1280x720,
    RES_AND_1024x600,
    RES_AND_960x540,
    RES_AND_SD,
    RES_AND_SD_480x320,
    RES_AND_HD_CUSTOM,
    RES_AND_SD_CUSTOM,
}
