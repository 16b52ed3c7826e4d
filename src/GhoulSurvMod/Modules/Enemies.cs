/*
 * Declares an Enemies class whose constructor does nothing.
 */
namespace GhoulSurvMod.Modules
{
    public class Enemies
    {
        public Enemies()
        {

        }
    }
}
