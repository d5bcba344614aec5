/*
 * Delivers a positive-event letter whose label and text come from translation keys, then briefly
 * forces normal speed.
 */
using Verse;
using Verse.AI;

namespace RimWorld
{
    public class IncidentWorker_TradingEconomyUpdateNote : IncidentWorker
    {
        protected override bool TryExecuteWorker(IncidentParms parms)
        {
            // The null cast selects the overload whose fourth parameter is a string.
            Find.LetterStack.ReceiveLetter("LetterLabelTradingEconomyUpdate".Translate(), "TradingEconomyUpdate".Translate(), LetterDefOf.PositiveEvent, (string) null);
            Find.TickManager.slower.SignalForceNormalSpeedShort();
            return true;
        }
    }
}
