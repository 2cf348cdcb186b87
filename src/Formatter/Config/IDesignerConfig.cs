/*
 * Declares the contracts for named designer configurations. A config exposes items looked up by
 * name, each a name with an untyped value. A manager hands out configs by file, solution, project
 * or diagram and maps each of these to its config file. TogetherConfigManagerAccess fetches that
 * manager from a shared service provider.
 */
using System;

namespace Elrevia.Together.OpenAPI3.Config {
    public interface IDesignerConfig {
        IDesignerConfigItemCollection Items { get; }
    }

    public interface IDesignerConfigItemCollection {
        IDesignerConfigItem this[string Name] { get; }
    }

    public interface IDesignerConfigItem {
        string Name { get; }
        object Value { get; }
    }

    public interface ITogetherConfigManager {
        IDesignerConfig GetNamedConfig(string name, string fqFileName);
        IDesignerConfig GetNamedConfig(string fileName);
        IDesignerConfig GetDefaultConfig();
        IDesignerConfig GetConfigForSolution();
        IDesignerConfig GetConfigForProject(string projectName);
        IDesignerConfig GetConfigForDiagram(string diagramUin);
        void RemoveConfigForProject(string projectName);
        void RemoveConfigForDiagram(string diagramUin);
        bool RenameConfig(string OldConfigFileName, string NewConfigFileName);
        String GetConfigFileForSolution();
        string GetConfigFileForProject(string projectFullName);
        string GetConfigFileForDiagram(string diagramUin);
        string GetConfigFileForDiagramFile(string diagramFileName);
        void HandleOldSolutionAndProjectConfigs();
    }

    public class TogetherConfigManagerAccess {
        public static ITogetherConfigManager Instance {
            // The service is looked up again on every read. The as-cast yields null when the
            // provider returns nothing or an object that does not implement
            // ITogetherConfigManager.
            get { return Elrevia.Together.OpenAPI3.ServiceProvider.ServiceProvider.Instance.GetService(typeof(ITogetherConfigManager)) as ITogetherConfigManager; }
        }
    }
}
