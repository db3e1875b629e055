/*
 * A dataset entry used in cleanse parameters, whose constructors pass straight through to
 * ClickDataset.
 */
namespace SydaVan.Engine.Cleanse.Params
{
    using Enums;

    public class CleanseDataset : ClickDataset
    {
        public CleanseDataset() : base()
        {
        }

        public CleanseDataset(string description, string code) : base(description, code)
        {
        }

        public CleanseDataset(string description, string code, int priority, MatchLevel level) : base(description, code, priority, level)
        {
        }

        internal CleanseDataset Copy()
        {
            // SubCategory is not a constructor argument, so it is set separately to complete the
            // copy.
            return new CleanseDataset(this.Description, this.Code, this.Priority, this.Level) {SubCategory = this.SubCategory};
        }
    }
}
