/*
 * Purchase record holding order, package and product ids, payload and token strings, a long
 * purchaseTime and an int purchaseState.
 */
using System;

public class UTB_Purchase
{
    public String orderId;
    public String packageName;
    public String productId;
    public long purchaseTime;
    public int purchaseState;
    public String developerPayload;
    public String purchaseToken;
}
