/*
 * The shared StatsAction codes are defined here as static readonly fields. General actions use 1
 * to 3. Each game has its own hundred block: Siri 100, Monkey 200, Bat 300, Panda 400, Horse 500,
 * Ant 600, Octopus 700, Bee 800. Within a block, +0 to +3 are new round, payout, extras and payout
 * extra, and +4 to +9 are six powers. The static constructor runs after the field initializers and
 * writes each field's own name into its StatsAction, so STARTUP.name is "STARTUP".
 */
using com.zalrotor.domain.domain.stats;
using System.Reflection;
using com.zalrotor.airong.utils;

namespace com.zalrotor.zenmeria.stats
{
    /// <summary>
    /// The class is abstract and has no instance members, so it serves only as a holder for these
    /// constants.
    /// </summary>
    public abstract class StatsActions
    {
        //-----------------------------------
        // Constantes do domínio
        //-----------------------------------

        public static readonly StatsAction STARTUP = new StatsAction(1);
        /// <summary>
        /// The general actions use codes 1 to 3, below every game block.
        /// </summary>
        public static readonly StatsAction LEVELUP = new StatsAction(2);
        public static readonly StatsAction DAILYBONUS = new StatsAction(3);

        //-----------------------------------
        // Constantes do domínio de Siri
        //-----------------------------------

        // Gerais

        public static readonly StatsAction SIRI_NEWROUND = new StatsAction(100);
        /// <summary>
        /// Siri's codes are 100 plus the offset: payout is 100 + 1 = 101, and payout extra is 103.
        /// </summary>
        public static readonly StatsAction SIRI_PAYOUT = new StatsAction(101);
        public static readonly StatsAction SIRI_EXTRAS = new StatsAction(102);
        public static readonly StatsAction SIRI_PAYOUTEXTRA = new StatsAction(103);

        // Poderes

        public static readonly StatsAction SIRI_POWERS_CLAW = new StatsAction(104);
        /// <summary>
        /// Siri's six powers take offsets 4 to 9 (104 to 109) and have their own power names.
        /// </summary>
        public static readonly StatsAction SIRI_POWERS_CLOUD = new StatsAction(105);
        public static readonly StatsAction SIRI_POWERS_LEAF = new StatsAction(106);
        public static readonly StatsAction SIRI_POWERS_ROCKET = new StatsAction(107);
        public static readonly StatsAction SIRI_POWERS_SHELL = new StatsAction(108);
        public static readonly StatsAction SIRI_POWERS_SUN = new StatsAction(109);

        //-----------------------------------
        // Constantes do domínio de Monkey
        //-----------------------------------

        // Gerais
        
        public static readonly StatsAction MONKEY_NEWROUND = new StatsAction(200);
        /// <summary>
        /// Monkey follows the same layout at 200: for example, payout is 201.
        /// </summary>
        public static readonly StatsAction MONKEY_PAYOUT = new StatsAction(201);
        public static readonly StatsAction MONKEY_EXTRAS = new StatsAction(202);
        public static readonly StatsAction MONKEY_PAYOUTEXTRA = new StatsAction(203);

        // Poderes

        public static readonly StatsAction MONKEY_POWERS_DICE = new StatsAction(204);
        /// <summary>
        /// Monkey's powers are 204 to 209, again with their own names.
        /// </summary>
        public static readonly StatsAction MONKEY_POWERS_ENERGY = new StatsAction(205);
        public static readonly StatsAction MONKEY_POWERS_COIN = new StatsAction(206);
        public static readonly StatsAction MONKEY_POWERS_DARUMA = new StatsAction(207);
        public static readonly StatsAction MONKEY_POWERS_KATANA = new StatsAction(208);
        public static readonly StatsAction MONKEY_POWERS_SNOWBALL = new StatsAction(209);

        //-----------------------------------
        // Constantes do domínio de Bat
        //-----------------------------------

        // Gerais

        public static readonly StatsAction BAT_NEWROUND = new StatsAction(300);
        /// <summary>
        /// Bat starts the 300 block; its power names below are reused by every later game.
        /// </summary>
        public static readonly StatsAction BAT_PAYOUT = new StatsAction(301);
        public static readonly StatsAction BAT_EXTRAS = new StatsAction(302);
        public static readonly StatsAction BAT_PAYOUTEXTRA = new StatsAction(303);

        // Poderes

        public static readonly StatsAction BAT_POWERS_FLASHLIGHT = new StatsAction(304);
        /// <summary>
        /// The Panda, Horse, Ant, Octopus and Bee blocks use these same six power suffixes, told
        /// apart only by prefix and code.
        /// </summary>
        public static readonly StatsAction BAT_POWERS_STALACTITE = new StatsAction(305);
        public static readonly StatsAction BAT_POWERS_MUSHROOM = new StatsAction(306);
        public static readonly StatsAction BAT_POWERS_SPIDER = new StatsAction(307);
        public static readonly StatsAction BAT_POWERS_CRYSTAL = new StatsAction(308);
        public static readonly StatsAction BAT_POWERS_SLOTBALL = new StatsAction(309);

        //-----------------------------------
        // Constantes do domínio de Panda
        //-----------------------------------

        // Gerais

        public static readonly StatsAction PANDA_NEWROUND = new StatsAction(400);
        public static readonly StatsAction PANDA_PAYOUT = new StatsAction(401);
        public static readonly StatsAction PANDA_EXTRAS = new StatsAction(402);
        public static readonly StatsAction PANDA_PAYOUTEXTRA = new StatsAction(403);

        // Poderes

        public static readonly StatsAction PANDA_POWERS_FLASHLIGHT = new StatsAction(404);
        /// <summary>
        /// For Panda, STALACTITE is 400 + 5 = 405, the same offset as Bat's 305.
        /// </summary>
        public static readonly StatsAction PANDA_POWERS_STALACTITE = new StatsAction(405);
        public static readonly StatsAction PANDA_POWERS_MUSHROOM = new StatsAction(406);
        public static readonly StatsAction PANDA_POWERS_SPIDER = new StatsAction(407);
        public static readonly StatsAction PANDA_POWERS_CRYSTAL = new StatsAction(408);
        public static readonly StatsAction PANDA_POWERS_SLOTBALL = new StatsAction(409);

        //-----------------------------------
        // Constantes do domínio de Horse
        //-----------------------------------

        // Gerais

        public static readonly StatsAction HORSE_NEWROUND = new StatsAction(500);
        public static readonly StatsAction HORSE_PAYOUT = new StatsAction(501);
        public static readonly StatsAction HORSE_EXTRAS = new StatsAction(502);
        public static readonly StatsAction HORSE_PAYOUTEXTRA = new StatsAction(503);

        // Poderes

        public static readonly StatsAction HORSE_POWERS_FLASHLIGHT = new StatsAction(504);
        public static readonly StatsAction HORSE_POWERS_STALACTITE = new StatsAction(505);
        public static readonly StatsAction HORSE_POWERS_MUSHROOM = new StatsAction(506);
        public static readonly StatsAction HORSE_POWERS_SPIDER = new StatsAction(507);
        public static readonly StatsAction HORSE_POWERS_CRYSTAL = new StatsAction(508);
        public static readonly StatsAction HORSE_POWERS_SLOTBALL = new StatsAction(509);

        //-----------------------------------
        // Constantes do domínio de Ant
        //-----------------------------------

        // Gerais

        public static readonly StatsAction ANT_NEWROUND = new StatsAction(600);
        public static readonly StatsAction ANT_PAYOUT = new StatsAction(601);
        public static readonly StatsAction ANT_EXTRAS = new StatsAction(602);
        public static readonly StatsAction ANT_PAYOUTEXTRA = new StatsAction(603);

        // Poderes

        public static readonly StatsAction ANT_POWERS_FLASHLIGHT = new StatsAction(604);
        public static readonly StatsAction ANT_POWERS_STALACTITE = new StatsAction(605);
        public static readonly StatsAction ANT_POWERS_MUSHROOM = new StatsAction(606);
        public static readonly StatsAction ANT_POWERS_SPIDER = new StatsAction(607);
        public static readonly StatsAction ANT_POWERS_CRYSTAL = new StatsAction(608);
        public static readonly StatsAction ANT_POWERS_SLOTBALL = new StatsAction(609);

        //-----------------------------------
        // Constantes do domínio de Octopus
        //-----------------------------------

        // Gerais

        public static readonly StatsAction OCTOPUS_NEWROUND = new StatsAction(700);
        /// <summary>
        /// Octopus payout is 701, following the +1 rule within the 700 block.
        /// </summary>
        public static readonly StatsAction OCTOPUS_PAYOUT = new StatsAction(701);
        public static readonly StatsAction OCTOPUS_EXTRAS = new StatsAction(702);
        public static readonly StatsAction OCTOPUS_PAYOUTEXTRA = new StatsAction(703);

        // Poderes

        public static readonly StatsAction OCTOPUS_POWERS_FLASHLIGHT = new StatsAction(704);
        public static readonly StatsAction OCTOPUS_POWERS_STALACTITE = new StatsAction(705);
        public static readonly StatsAction OCTOPUS_POWERS_MUSHROOM = new StatsAction(706);
        public static readonly StatsAction OCTOPUS_POWERS_SPIDER = new StatsAction(707);
        public static readonly StatsAction OCTOPUS_POWERS_CRYSTAL = new StatsAction(708);
        public static readonly StatsAction OCTOPUS_POWERS_SLOTBALL = new StatsAction(709);

        //-----------------------------------
        // Constantes do domínio de Bee
        //-----------------------------------

        // Gerais

        public static readonly StatsAction BEE_NEWROUND = new StatsAction(800);
        public static readonly StatsAction BEE_PAYOUT = new StatsAction(801);
        public static readonly StatsAction BEE_EXTRAS = new StatsAction(802);
        public static readonly StatsAction BEE_PAYOUTEXTRA = new StatsAction(803);

        // Poderes

        public static readonly StatsAction BEE_POWERS_FLASHLIGHT = new StatsAction(804);
        /// <summary>
        /// Bee is the last block, with codes 800 to 809; a new game would need a hundred block that
        /// is not yet used.
        /// </summary>
        public static readonly StatsAction BEE_POWERS_STALACTITE = new StatsAction(805);
        public static readonly StatsAction BEE_POWERS_MUSHROOM = new StatsAction(806);
        public static readonly StatsAction BEE_POWERS_SPIDER = new StatsAction(807);
        public static readonly StatsAction BEE_POWERS_CRYSTAL = new StatsAction(808);
        public static readonly StatsAction BEE_POWERS_SLOTBALL = new StatsAction(809);

        //-----------------------------------
        // Construtores
        //-----------------------------------

        static StatsActions()
        {
            //Reflection para buscar o nome do StatsActions
            FieldInfo[] campos = typeof(StatsActions).GetFields();
            // Type.GetFields() with no flags returns only public fields, so a private constant
            // would not be named. The order it returns fields in is not guaranteed.
            foreach (FieldInfo campo in campos)
            {
                // Every public static field must hold a non-null StatsAction. Any other type
                // throws InvalidCastException, and a null throws NullReferenceException, either of
                // which makes the type's first use fail. If two fields shared one instance, that
                // instance would keep whichever name was written last.
                if (campo.IsStatic)
                    ((StatsAction)campo.GetValue(null)).name =  campo.Name;
            }
        }
    }
}
