/*
 * Six message keys; None is zero, letting an unset message read None.
 */
namespace VelmeRel
{
    public enum Messages
    {
        None,
        CongratsOnSubscribe,
        DidntReceiveProductList,
        TryingToGetTheList,
        YourSubscriptionOfferExpiredPleaseSubScribeAgain,
        CannotConnectToServerToFetchTime
    }
}
