namespace com.zalrotor.zenmeria.components.card.pattern
{
    /// <summary>
    /// PATTERN has no alias, so this state never equals any other named state.
    /// </summary>
    public static class SiriCardSlot
    {
        // the state a slot takes when its pattern explodes on the card
        public const CarddSlot.SlotState SLOT_STATE_EXPLODE = CarddSlot.SlotState.PATTERN;
    }
}
