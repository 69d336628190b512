namespace VelmeRel
{
    public enum Messages
    {
        CongratsOnSubscribe,
        CannotConnectToServerToFetchTime
    }
}
