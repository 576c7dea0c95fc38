using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using Configurator.CommonViewModel;
using NorbeRex.CommonLib.Services;
using NorbeRex.SharedResources.Interfaces;

namespace NorbeRex.DevicesSystem
{
    /// <summary>
    /// Device plugin loader: every device family is an assembly in the devices folder; each public,
    /// non-abstract ConfigurationViewModel in it is one device the program can connect, open and create.
    /// </summary>
    public class DevicesSystem
    {
        private readonly AppEventBridge _bridge;

        public DevicesSystem(AppEventBridge bridge)
        {
            _bridge = bridge;
        }

        /// <summary>
        /// Errors met while loading (assembly file, reason); a broken plugin does not stop the others.
        /// </summary>
        public IList<KeyValuePair<string, string>> Errors { get; } = new List<KeyValuePair<string, string>>();

        /// <summary>
        /// Loads the device assemblies (*.dll) of <paramref name="devicesPath"/> and creates one view model per device
        /// type, with its (IRequestService) constructor where it has one, else the parameterless one.
        /// Devices that have InitializeBridge(AppEventBridge) get the bridge.
        /// </summary>
        public IEnumerable<ConfigurationViewModel> LoadDevices(string devicesPath, IRequestService requestService)
        {
            var devices = new List<ConfigurationViewModel>();
            if (string.IsNullOrEmpty(devicesPath) || !Directory.Exists(devicesPath))
                return devices;

            foreach (var file in Directory.GetFiles(devicesPath, "*.dll").OrderBy(f => f, StringComparer.OrdinalIgnoreCase))
            {
                Assembly assembly;
                try
                {
                    assembly = Assembly.LoadFrom(file);
                }
                catch (Exception e)
                {
                    AddError(file, e);
                    continue;
                }

                foreach (var type in GetDeviceTypes(assembly, file))
                {
                    var device = CreateDevice(type, requestService, file);
                    if (device == null)
                        continue;
                    if (devices.Any(d => d.GetType() == type))
                        continue;
                    InitializeBridge(device);
                    devices.Add(device);
                }
            }
            return devices;
        }

        private IEnumerable<Type> GetDeviceTypes(Assembly assembly, string file)
        {
            Type[] types;
            try
            {
                types = assembly.GetExportedTypes();
            }
            catch (ReflectionTypeLoadException e)
            {
                AddError(file, e.LoaderExceptions.FirstOrDefault() ?? e);
                types = e.Types.Where(t => t != null && t.IsPublic).ToArray();
            }
            catch (Exception e)
            {
                AddError(file, e);
                return Enumerable.Empty<Type>();
            }
            var deviceTypes = new List<Type>();
            foreach (var type in types)
            {
                try
                {
                    if (type.IsClass && !type.IsAbstract && !type.ContainsGenericParameters &&
                        typeof(ConfigurationViewModel).IsAssignableFrom(type))
                        deviceTypes.Add(type);
                }
                catch (Exception e)
                {
                    // a type whose fields need an assembly that is missing here cannot be a device
                    AddError(file, e);
                }
            }
            return deviceTypes;
        }

        private ConfigurationViewModel CreateDevice(Type type, IRequestService requestService, string file)
        {
            try
            {
                var ctor = type.GetConstructor(new[] { typeof(IRequestService) });
                if (ctor != null)
                    return (ConfigurationViewModel)ctor.Invoke(new object[] { requestService });
                if (type.GetConstructor(Type.EmptyTypes) != null)
                    return (ConfigurationViewModel)Activator.CreateInstance(type);
            }
            catch (Exception e)
            {
                AddError(file, e is TargetInvocationException && e.InnerException != null ? e.InnerException : e);
            }
            return null;
        }

        private void InitializeBridge(ConfigurationViewModel device)
        {
            var method = device.GetType().GetMethod("InitializeBridge", new[] { typeof(AppEventBridge) });
            method?.Invoke(device, new object[] { _bridge });
        }

        private void AddError(string file, Exception e)
        {
            Errors.Add(new KeyValuePair<string, string>(file, e.Message));
            Trace.WriteLine(string.Format("DevicesSystem: {0}: {1}", Path.GetFileName(file), e.Message));
        }
    }
}
