/*
 * Declares the option enums used as cleanse parameters. No member sets an explicit value, so each
 * member's number is its zero-based position, and reordering members changes their numeric values.
 */
using System;
using System.ComponentModel;

namespace SydaVan.Engine.Cleanse.Params.Enums {
    public enum DupeLevel {
        Individual,
        Family,

        Address
    }



    public enum MatchLevel {
        /// <summary>
        /// The five individual levels carry Description text with spaces, while Surname has no
        /// Description.
        /// </summary>
        [Description("Individual Loose")]
        IndividualLoose,

        [Description("Individual Pragmatic")]
        IndividualPragmatic,

        [Description("Individual Moderate")]
        IndividualModerate,

        [Description("Individual Strict")]
        IndividualStrict,

        [Description("Individual Ultra Strict")]
        IndividualUltraStrict,

        Surname
    }


    /// <summary>
    /// Among these enums, only Update and UpdateType are marked Serializable.
    /// </summary>
    [Serializable]
    public enum Update {
        Live,
        Beta,
        Local
    }


    [Serializable]
    public enum UpdateType {
        Automatic,
        Manual
    }


    public enum JobType {
        Flag,
        Suppress
    }

    public enum ResourceUpdateSource {
        Live,
        Local
    }

    public enum ForenameMatch {
        Loose,
        Moderate,
        Strict,
        UltraStrict
    }

    public enum AddressMatch {
        Practical,
        Overkill
    }

    /// <summary>
    /// Holds only the two strictest forename levels, so Strict is 0 and UltraStrict is 1 here, but
    /// they are 2 and 3 in ForenameMatch; casting between the two enums by number mismatches them.
    /// </summary>
    public enum ForenameMatchStrict {
        Strict,
        UltraStrict
    }


    public enum CompanyMatchingScheme {
        Cluster,
        Entity
    } 

    /// <summary>
    /// The ten members are numbered 0 to 9 in declaration order.
    /// </summary>
    public enum MortascreenSubDataset {
        ThirdPartyLowConfidence,
        ThirdPartyMidConfidence,
        ThirdPartyMidToHighConfidence,
        ThirdPartyHighConfidence,
        DeceasePreferenceServiceNoDeathCertificate,
        MultipleConfirmation,
        DeceasePreferenceServiceIncludingDeathCertificate,
        InsuranceData,
        FuneralData,
        ProbateRecords
    }


    public enum ChargingBias {
        Client, 
        Bureau, 
        Compromise, 
        Supplier,
        Specific,
        Factory
    }

    public enum RemoverSubDataset {
        UseBothConfidenceScores,
        UseJustTransactionalPLUSConfidenceScores
    }


}
