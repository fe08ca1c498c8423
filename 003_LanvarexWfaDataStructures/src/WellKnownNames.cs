/*
 * Central table of fixed identifiers for each module: controller name, display name, type id and
 * Guid, plus the breadcrumb separator. Type ids are four-digit strings spaced by thousands, with
 * 3500 and 6500 in between. The names are const, while the Guids are static fields parsed once
 * when the class is first used. The first seven Guids are writable; the last four are read-only.
 */
using System;

namespace Lanvarex.Wfa.DataStructures {
    public static class WellKnownNames {
        /// <summary>
        /// const values are copied into calling assemblies at compile time, so changing one means
        /// recompiling those callers too.
        /// </summary>
        public const string BasisModulControllerName = "BasisController";
        public const string BasisModulModuleName = "Allgemeiner Teil";
        /// <summary>
        /// Type ids are strings, so comparing them compares text. They sort like numbers only
        /// because all have four digits; "1000" sorts before "3500", for example.
        /// </summary>
        public const string BasisModulModuleTypeId = "1000";
        /// <summary>
        /// Spaces sit on both sides, so joining "A" and "B" gives "A &gt; B".
        /// </summary>
        public const string BreadcrumbSeparator = " > ";
        public const string FinanzenModulControllerName = "FinanzenController";
        public const string FinanzenModulModuleName = "Finanzielle Auswirkungen";
        public const string FinanzenModulModuleTypeId = "2000";
        public const string VerwaltungskostenBuergerModulControllerName = "VerwaltungskostenBuergerController";
        public const string VerwaltungskostenBuergerModulModuleName = "Verwaltungskosten für Bürger/innen";
        public const string VerwaltungskostenBuergerModulModuleTypeId = "3000";
        public const string VerwaltungskostenUnternehmenModulControllerName = "VerwaltungskostenUnternehmenController";
        public const string VerwaltungskostenUnternehmenModulModuleName = "Verwaltungskosten für Unternehmen";
        public const string VerwaltungskostenUnternehmenModulModuleTypeId = "3500";
        public const string GleichstellungModulControllerName = "GleichstellungController";
        public const string GleichstellungModulModuleName = "Gleichstellung";
        public const string GleichstellungModulModuleTypeId = "4000";
        public const string MikrooekonomieModulControllerName = "MikrooekonomieController";
        public const string MikrooekonomieModulModuleName = "Unternehmen";
        public const string MikrooekonomieModulModuleTypeId = "5000";
        public const string MakrooekonomieModulControllerName = "MakrooekonomieController";
        public const string MakrooekonomieModulModuleName = "Gesamtwirtschaft";
        public const string MakrooekonomieModulModuleTypeId = "6000";
        public const string UmweltModulModuleTypeId = "6500";
        public const string UmweltModulModuleName = "Umwelt";
        public const string UmweltModulControllerName = "UmweltController";
        public const string SozialesModulModuleTypeId = "7000";
        public const string SozialesModulModuleName = "Soziales";
        public const string SozialesModulControllerName = "SozialesController";
        public const string KinderJugendModulModuleTypeId = "8000";
        public const string KinderJugendModulModuleName = "Kinder und Jugend";
        public const string KinderJugendModulControllerName = "KinderJugendController";
        public const string KonsumentenschutzModulModuleTypeId = "9000";
        public const string KonsumentenschutzModulModuleName = "Konsumentenschutzpolitik";
        public const string KonsumentenschutzModulControllerName = "KonsumentenschutzController";
        /// <summary>
        /// Guid.Parse runs in the static initializer, so a malformed string would surface as a
        /// TypeInitializationException on first use of the class. These fields are static but not
        /// readonly, so any code can reassign them.
        /// </summary>
        public static Guid BasisModulGuid = Guid.Parse("BCF760D7-1871-4617-8384-B05BF8B92B27");
        public static Guid FinanzenModulGuid = Guid.Parse("11580066-19C4-4E6F-8A59-5EA2E1E72BEE");
        public static Guid VerwaltungskostenBuergerModulGuid = Guid.Parse("B5A5E272-C8CE-4A2D-97B3-D76CD618E59D");
        public static Guid VerwaltungskostenUnternehmenModulGuid = Guid.Parse("E2806D4F-2E80-43E8-BE99-19D32C095B34");
        public static Guid GleichstellungModulGuid = Guid.Parse("816136B6-DA35-4053-99A2-B8EC1C8E984B");
        public static Guid MikrooekonomieModulGuid = Guid.Parse("6513B07D-C9FF-4B33-9794-1D6C573980D7");
        public static Guid MakrooekonomieModulGuid = Guid.Parse("E9AA8490-0957-40EC-A145-7314546AF43C");
        /// <summary>
        /// From here on the Guids are readonly and cannot be reassigned after initialization.
        /// </summary>
        public static readonly Guid UmweltModulGuid = Guid.Parse("E11D9127-A4E1-46C4-BFF7-1141AC586E6D");
        public static readonly Guid SozialesModulGuid = Guid.Parse("F41F0CD1-76BA-4ED7-B458-B9EDD4828E30");
        public static readonly Guid KinderJugendModulGuid = Guid.Parse("70131F51-4C09-4011-AE2A-F66AFB96721F");
        public static readonly Guid KonsumentenschutzModulGuid = Guid.Parse("4F201573-8AEC-4041-A921-E92DE47CF115");
    }
}
