/*
 * Base for async tutorial commands; FeatureUnlocks defaults to a new empty list unless overridden.
 */
using System.Collections.Generic;
using fenlevio.foundation;


namespace fenlevio.city
{
    public abstract class BaseTutorialCommand : AsyncCommand
    {
        protected BaseTutorialCommand() : base()
        {
        }

        public virtual List<string> FeatureUnlocks => new List<string>();
    }
}
