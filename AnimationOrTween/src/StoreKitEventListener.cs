/// <summary>
/// The store's purchase state, shared by Buying, BugText and the store's tabs: Stata is 0 while no
/// purchase is in progress, 3 for a prop and 6 for coins once Buying.Buy confirms; propTag and ID
/// name what is being bought, and isReBuy marks a purchase made again.
/// </summary>
public class StoreKitEventListener
{
    public static int Stata;
    public static string propTag;
    public static string ID;
    public static bool isReBuy;
}
