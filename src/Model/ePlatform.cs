/*
 * Assigns each of the nine platforms a fixed integer, 0 through 8.
 */
namespace ServiceConfig.Model
{
    public enum ePlatform
    {
        GoogleGames = 0,
        PS4 = 1,
        PS5 = 2,
        PC = 3,
        SocialClub = 4,
        Steam = 5,
        XboxOne = 6,
        XboxSeriesX = 7,
        Epic = 8
    }
}
