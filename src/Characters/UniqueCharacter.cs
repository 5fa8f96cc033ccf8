namespace Characters
{
    // Every character of the game, in the order the present lists them.
    public enum UniqueCharacter
    {
        ChickenClassic,
        ChickenPale,
        ChickenZelda,
        ChickenHuman,
        ChickenSuperman,
        ChickenCop,
        ChickenBlondy,
        ChickenDumb,
        ChickenHypno,
        ChickenBatman,
        ChickenDevil,
        ChickenDrakula,
        ChickenGreenish,
        ChickenKid,
        ChickenPinhead,
        ChickenPinky,
        ChickenPumpkin,
        ChickenRambo,
        ChickenRotten,
        ChickenUfo
    }
}
