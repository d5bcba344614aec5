/*
 * Passes when the pawn's race properties say it makes footprints.
 */
using Verse;

namespace RimWorld
{
    public class ThinkNode_ConditionalIsMinion : ThinkNode_Conditional
    {
        protected override bool Satisfied(Pawn pawn)
        {
            return (pawn.RaceProps.makesFootprints);
        }
    }
}
