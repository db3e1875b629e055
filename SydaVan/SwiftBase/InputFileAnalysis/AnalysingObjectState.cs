/*
 * Holds a Guid id paired with a byte state; the parameterless constructor leaves both at their
 * defaults.
 */
using System;

namespace SydaVan.SwiftBase.InputFileAnalysis
{
    public class AnalysingObjectState
    {
        public Guid Id { get; set; }
        public byte State { get; set; }

        public AnalysingObjectState()
        {
        }
        
        public AnalysingObjectState(Guid id, byte state)
        {
            this.Id = id;
            this.State = state;
        }
    }
}
