// Stand-in for XNA's Microsoft.Xna.Framework.GamerServices (Xbox LIVE sign-in, the Guide overlay and
// the Marketplace), which MonoGame does not have. Those are sign-in and billing services and are not
// rebuilt: the game always runs as an unpaid trial, nobody is signed in and no overlay is shown.
using Microsoft.Xna.Framework;

namespace Microsoft.Xna.Framework.GamerServices
{
    public class GamerServicesComponent : GameComponent
    {
        public GamerServicesComponent(Game game) : base(game) { }
    }

    public static class Guide
    {
        /// <summary>Always unpaid; only a test may set it.</summary>
        public static bool IsTrialMode { get; internal set; } = true;

        public static bool IsVisible { get { return false; } }

        public static void ShowMarketplace(PlayerIndex player) { }
    }

    public class Gamer
    {
        public static SignedInGamerCollection SignedInGamers { get; } = new SignedInGamerCollection();
    }

    public class SignedInGamerCollection
    {
        /// <summary>Nobody is signed in on any controller.</summary>
        public SignedInGamer this[PlayerIndex index] { get { return null; } }
    }

    public class SignedInGamer : Gamer
    {
        public GamerPrivileges Privileges { get; } = new GamerPrivileges();
    }

    public class GamerPrivileges
    {
        public bool AllowPurchaseContent { get { return false; } }
    }
}
