/*
 * Holds one process-wide registry that maps service interface types to instances. It is created on
 * the first read of Instance and filled by Initialize with a formatter service and a config
 * manager. GetService looks up the exact Type key in a Hashtable, so an unregistered type, or a
 * concrete class type, yields null.
 */
using System;

namespace Elrevia.Together.OpenAPI3.ServiceProvider {
    public class ServiceProvider : IServiceProvider {
        private static ServiceProvider s_ServiceProvider;
        private System.Collections.Hashtable m_Services = new System.Collections.Hashtable();

        /// <summary>
        /// Private, so only Instance creates the object; it stores itself in the static field, and
        /// Instance then runs Initialize before handing it out.
        /// </summary>
        private ServiceProvider() {
            ServiceProvider.s_ServiceProvider = this;
        }

        public static System.IServiceProvider Instance {
            get {
                if (ServiceProvider.s_ServiceProvider != null) {
                    return ServiceProvider.s_ServiceProvider;
                }
                else {
                    ServiceProvider.s_ServiceProvider = new ServiceProvider();
                    ServiceProvider.s_ServiceProvider.Initialize();
                    return ServiceProvider.s_ServiceProvider;
                }
            }
        }

        #region IServiceProvider Members

        public object GetService(System.Type ServiceType) {
            return m_Services[ServiceType];
        }

        #endregion

        private void Initialize() {
            Elrevia.Together.InternalAPI.IDEInterop.IFormatterService formatterService = new Branetec.Modeling.Formatter.FormatterService();
            // Hashtable.Add throws on a duplicate key, so each service type can be registered only
            // once.
            m_Services.Add(typeof(Elrevia.Together.InternalAPI.IDEInterop.IFormatterService), formatterService);
            Elrevia.Together.OpenAPI3.Config.ITogetherConfigManager configService = new Elrevia.Together.OpenAPI3.Config.TogetherConfigManagerImpl();
            m_Services.Add(typeof(Elrevia.Together.OpenAPI3.Config.ITogetherConfigManager), configService);
        }
    }
}
