using Resto.Front.Api.Attributes.JetBrains;

namespace Plugin
{
    [UsedImplicitly]
    public static class Consts
    {
        // Идентификатор лицензии плагина в ServerManager
        public const int    PluginLicenseModuleId = 21016318;
        
        // Выделено в отдельный файл, чтобы можно было дорабатывать плагин в кастомных ветках, не изменяя заголовок.
        public const string SentryDsn             = "https://SENTRY_PUBLIC_KEY@sentry.example/56";
        /// <summary>
        /// These values are also attached to every event as properties and tags, so changing them
        /// changes how logs are grouped.
        /// </summary>
        public const string ElkUrl                = "https://crm4rest.elk.example";
        public const string ReleaseVersion        = "2.0.0.664431303";
        /// <summary>
        /// Used both as the tracker's environment and as a log property.
        /// </summary>
        public const string ReleaseType           = "dev";
        public const string ProjectName           = "iiko-sailplay";
        public const string SourceName            = "plugin";
        public const string PluginName            = "SailPlayPlugin";
    }
}
