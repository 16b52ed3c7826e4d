/*
 * Weighted drop table holding four Ghoul items; Regenerate loads them into the base table's
 * entries before the base rebuilds its selection.
 */
using RoR2;

namespace GhoulMod.Survivors.Ghoul
{
    public class GhoulItemDropTable : ExplicitPickupDropTable
    {
        /// <summary>
        /// These entries read GhoulItems' static fields when the instance is constructed, so defs
        /// assigned later are missed. The weights sum to 9: the enraged item has 3/9 and each of
        /// the others 2/9.
        /// </summary>
        public ExplicitPickupDropTable.PickupDefEntry[] itemEntries =
        {
            new ExplicitPickupDropTable.PickupDefEntry
            {
                pickupDef = GhoulItems.defaultEnragedItemDef,
                pickupWeight = 3f
            },

            new ExplicitPickupDropTable.PickupDefEntry
            {
                pickupDef = GhoulItems.slamItemDef,
                pickupWeight = 2f
            },

            new ExplicitPickupDropTable.PickupDefEntry
            {
                pickupDef = GhoulItems.thirdEyeItemDef, 
                pickupWeight = 2f
            },

            new ExplicitPickupDropTable.PickupDefEntry
            {
                pickupDef = GhoulItems.overlordItemDef,
                pickupWeight = 2f
            },
        };

        public override void Regenerate(Run run)
        {
            this.pickupEntries = this.itemEntries;
            base.Regenerate(run);
        }
    }
}
