/*
 * Holds the player's current state: appearance, potion effect, magic effect and two racing flags,
 * plus enums for the first three. Init resets the player to a human with no potion or magic effect
 * and clears every flag.
 */
namespace DordeNex.Data
{
    public class PlayerVO
    {
        public Appearance CurAppearance;
        public PotionState CurPotionState;
        public MagicState CurMagicState;
        public bool DrinkTwoPoison;
        public bool IsInRacing;
        public bool IsWinRacing;

        public void Init()
        {
            CurAppearance = Appearance.Human;
            CurPotionState = PotionState.NONE;
            CurMagicState = MagicState.NONE;
            DrinkTwoPoison = false;
            IsInRacing = false;
            IsWinRacing = false;
        }
    }

    public enum Appearance
    {
        Human,
        Bookcase,
        Horse,
        Flower,
    }

    public enum PotionState
    {
        NONE,
        Mimicry,
        Sight,
    }

    public enum MagicState
    {
        NONE,
        TimeStop,
        TimeImprint,
    }
}
