namespace iLogic
{
    /// <summary>
    /// A rule's options, kept as one integer of flags with the rule.
    /// </summary>
    public class RuleOptions
    {
        private const int SuppressedBit = 1;
        private const int DoNotFireOnParamChangeBit = 2;
        private const int FireOthersImmediatelyBit = 4;
        private const int SilentBit = 8;
        private const int StraightVbBit = 16;
        private const int QuickRunBit = 32;

        public RuleOptions()
        {
        }

        public RuleOptions(RuleOptions other)
        {
            Flags = other.Flags;
        }

        public int Flags { get; set; }

        public bool IsSuppressed { get => Get(SuppressedBit); set => Set(SuppressedBit, value); }
        public bool DoNotFireOnParamChange { get => Get(DoNotFireOnParamChangeBit); set => Set(DoNotFireOnParamChangeBit, value); }
        public bool FireOthersImmediately { get => Get(FireOthersImmediatelyBit); set => Set(FireOthersImmediatelyBit, value); }
        /// <summary>False while the rule runs with silent operation (no dialogs).</summary>
        public bool NoisyOperation { get => !Get(SilentBit); set => Set(SilentBit, !value); }
        /// <summary>The rule text is whole VB code (its own classes) rather than the body of the rule's Main.</summary>
        public bool IsStraightVb { get => Get(StraightVbBit); set => Set(StraightVbBit, value); }
        public bool QuickRunMode { get => Get(QuickRunBit); set => Set(QuickRunBit, value); }

        public bool IsEqualTo(RuleOptions other) => other != null && other.Flags == Flags;

        private bool Get(int bit) => Flags != -1 && (Flags & bit) != 0;

        private void Set(int bit, bool value)
        {
            if (Flags == -1)
                Flags = 0;
            Flags = value ? Flags | bit : Flags & ~bit;
        }
    }
}
