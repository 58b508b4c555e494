/*
 * Enumerates figure parts and their inverse or single-part transforms as integers: None is 0, Head
 * 1, Body 2, and each later member takes the next value, so inserting a member renumbers
 * everything after it.
 */
namespace PohybTest
{
    public enum EnumTransXYZ
    {
        None,
        Head = 1,
        Body = 2,

        inverseBodyTransForHead,

        ArmLeft,
        ForeArmLeft,
        inverseLeftArmTrans,
        inverseBodyTransForLeftForeArm,

        OnlyLeftArmTrans,
        inverseBodyTransForLeftArm,

        ArmRight,
        ForeArmRight,
        inverseRightArmTrans,
        inverseBodyTransForRightForeArm,

        OnlyRightArmTrans,
        inverseBodyTransForRightArm,

        inverseBodyTransForRightTigh,
        OnlyRightTighTrans,
        inverseRightTighTrans,
        CalfRight,
        TighRight,

        inverseBodyTransForLeftTigh,
        OnlyLeftCalfTrans,
        inverseLeftTighTrans,
        CalfLeft,
        TighLeft,
    }
}
