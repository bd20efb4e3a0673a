/*
 * Purchase constants: a host message code and the remove-ads product id.
 */
using UnityEngine;

public class IapDef{
    public const int GP_PURCHASED = 4007;



    public const string IAP_REMOVE_ADS = "com.helix.rush.bounce.noads";
}
