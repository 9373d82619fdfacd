namespace QuaveRex.Infrastructure.Common
{
    public static class SettingKey
    {
        public const Global IsFirstTimeStartup = Global.IsFirstTimeStartup;
        public const Global TelreRexPath = Global.TelreRexPath;
        public const Global SecondaryTelreRexPath = Global.SecondaryTelreRexPath;
        public const Global PreproductionTelreRexPath = Global.PreproductionTelreRexPath;

        public enum User
        {
            BriefcaseActualizationIdentifier,
            Contrast,
            ExportAreFootnotesIncluded,
            ExportAreMetricsIncluded,
            ExportFontFamily,
            ExportFontSize,
            LastArchiveSynchronizationDate,
            LastDocumentSynchronizationDate,
            LastFullSynchronizationDate,
            LastShortSynchronizationSuccessDate,
            LastSynchronizationDateTime,
            PreserveCommentariesForTablesOfContents,
            RecentLexikonosSynchronizationUtcDate,
            RecentSytatiaConnectSynchronizationUtcDate,
            ShouldFetchMissingCommentariesParts,
            SortingMode,
            UserDefaultFontFamilyId,
            UserDefaultFontSize,
            UserPreferredFontFamilyId,
            UserPreferredFontSize
        }

        public enum Global
        {
            ApiRedirectUrl,
            BorgApiAuthorizationUrl,
            BorgApiAuthorizationUrlPreprod,
            BorgApiLogOnUrl,
            BorgApiLogOnUrlPreprod,
            BorgApiSeamlessAuthRedirectUrl,
            BorgApiSeamlessAuthRedirectUrlPreprod,
            FullSynchronizationInterval,
            IsApiRedirect,
            IsFirstTimeStartup,
            IsInternetVerified,
            IsSipHostManaged,
            IsSsoEnabled,
            LexplatformUrl,
            MaxOrphanPeriod,
            OnlineMode,
            PreproductionEnabled,
            PreproductionTelreRexPath,
            PriorityETermsDisabeld,
            ProductCode,
            ProductCodePreprod,
            SecondaryTelreRexPath,
            ShouldDisableBorg,
            SipApiGatewayPort,
            SipApiPort,
            SipHost,
            SipSsl,
            SipSytatiaProductCode,
            SipSytatiaProductCodePreprod,
            SsoSytatiaPlatformUrl,
            TelemetryBorgKey,
            TelemetryEnabled,
            TelemetryProdKey,
            TelemetryTestKey,
            TelreRexPath,
            UpdateConfigFileUrl
        }
    }
}
