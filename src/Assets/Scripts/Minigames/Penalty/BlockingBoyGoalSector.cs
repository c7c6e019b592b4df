/*
 * GoalSector variant that stores its own index rather than taking it from a zone; the base's
 * parameterless constructor leaves the zone unset.
 */
namespace Assets.Scripts.Minigames.Penalty
{
    public class BlockingBoyGoalSector : GoalSector
    {
        private readonly int _index;

        public BlockingBoyGoalSector(int index)
        {
            _index = index;
        }

        public override int Index
        {
            get { return _index; }
        }
    }
}
