/*
 * Sets a debug override for a named feature flag. The integer override_value must be -1, 0 or 1,
 * which map to ForceDisabled, NoChange and ForceEnabled, and the resulting state is handed to
 * DebugOptions.SetFeatureFlagOverride. Values outside that set fail before anything is touched. An
 * exception thrown while setting the override is logged, copied into _result and turned into a
 * false return.
 */
using System;
using System.Collections.Generic;
using fenlevio.foundation;

namespace fenlevio.application
{
    public class ConsumeOverrideFeatureFlagSbsCommand : BaseConsumeSbsCommand<ConsumeOverrideFeatureFlagSbsCommand.Data>
    {
        [Serializable]
        public class Data
        {
            public string feature_flag;
            public int override_value;
        }

        /// <summary>
        /// These are the accepted wire values of override_value; for example, 1 becomes
        /// ForceEnabled.
        /// </summary>
        private const int FORCE_DISABLE = -1;
        private const int NO_CHANGE = 0;
        private const int FORCE_ENABLE = 1;

        protected override SbsCommandType Type
        {
            get { return SbsCommandType.OverrideFeatureFlag; }
        }

        protected override bool ExecuteInternal()
        {
            var name = _argument.feature_flag;

            var allowedOverridesValues = new List<int>
            {
                FORCE_DISABLE,
                NO_CHANGE,
                FORCE_ENABLE
            };

            if (!allowedOverridesValues.Contains(_argument.override_value))
            {
                _result = "Invalid override value: " + _argument.override_value;
                return false;
            }

            try
            {
                // Starting at NoChange means the 0 case needs no branch of its own.
                DebugOptionOverrideValue state = DebugOptionOverrideValue.NoChange;
                if (_argument.override_value == FORCE_DISABLE)
                {
                    state = DebugOptionOverrideValue.ForceDisabled;
                }
                else if (_argument.override_value == FORCE_ENABLE)
                {
                    state = DebugOptionOverrideValue.ForceEnabled;
                }
                DebugOptions.SetFeatureFlagOverride(name, state);
                return true;
            }
            catch (Exception ex)
            {
                // The message names only the flag; the exception itself goes to the log alone.
                string errorMessage = string.Format("Error trying to set Feature Flag override for {0} (field might not exist)", name);
                SBDebug.LogError(ex, errorMessage);
                _result = errorMessage;
                return false;
            }
        }
    }
}
