/*
 * Declares the enumerations shared across modules: model and notification categories, notification
 * priority and type, document render modes, save and export states, module position, sibling slots
 * and a three-way answer. Some of them rely on explicit numbering.
 */
namespace Lanvarex.Wfa.DataStructures {
    public enum ModelCategory {
        NotDefined,
        BaseData,
        ModuleChoiceBlock,
        EUVorhaben,
        Category2,
        Question,
        UserInput,
        Inputs,
        Datensatz,
        Document,
        Important,
        Challenging,
        Basic
    }

    public enum NotificationCategory {
        General,
        Shell,
        GeneralWfaModule,
        WfaModuleSpecific,
        FileOperation,
        Info
    }

    public enum NotificationPriority {
        Lowest,
        Low,
        Normal,
        High,
        Highest
    }

    public enum NotificationType {
        Information,
        Warning,
        Error
    }

    public enum RenderDocxCategory {
        DraftModuleOnly,
        DraftWholeDocumentNoLimits,
        DraftWholeDocumentWithLimits,
        FinalDocument,
        FinalWfaLightDocument,
        /// <summary>
        /// This starts a second numbering range. The first five values are 0 to 4, Vorblatt is 10,
        /// and the members after it run from 11 (Full1) to 15 (Landesvorhaben).
        /// </summary>
        Vorblatt = 10,
        Full1,
        Begruendung,
        Kurzfassung,
        WFA,
        Landesvorhaben
    }

    public enum SaveState {
        /// <summary>
        /// Because numbering starts at 1, default(SaveState) is 0 and matches no named member.
        /// </summary>
        Saved = 1,
        Unsaved = 2
    }

    public enum WfaModuleExportState {
        Undefined,
        Exported,
        IntegratedExported,
        NotExported
    }

    public enum WfaModulePosition {
        Undefined,
        First,
        SecondOrLater
    }

    public enum WfaSiblingId {
        /// <summary>
        /// WfaSiblingIdManager never hands out SiblingId0; it starts at SiblingId1 and treats
        /// SiblingId25 as the last slot.
        /// </summary>
        SiblingId0,
        SiblingId1,
        SiblingId2,
        SiblingId3,
        SiblingId4,
        SiblingId5,
        SiblingId6,
        SiblingId7,
        SiblingId8,
        SiblingId9,
        SiblingId10,
        SiblingId11,
        SiblingId12,
        SiblingId13,
        SiblingId14,
        SiblingId15,
        SiblingId16,
        SiblingId17,
        SiblingId18,
        SiblingId19,
        SiblingId20,
        SiblingId21,
        SiblingId22,
        SiblingId23,
        SiblingId24,
        SiblingId25
    }

    public enum YesNoCancel {
        Cancel,
        No,
        Yes
    }
}
