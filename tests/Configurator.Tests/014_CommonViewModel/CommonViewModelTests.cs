using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using System.Xml.Serialization;
using Configurator.CommonViewModel;
using NorbeRex.SharedResources;
using NorbeRex.SharedResources.Enums;
using NorbeRex.SharedResources.Interfaces;
using Xunit;

namespace Configurator.Tests.CommonViewModel
{
    public class CommonViewModelTests
    {
        private sealed class PageViewModel : ViewModelBase
        {
            public string Text { get; set; }

            public override void Update()
            {
                UpdateBinding(this);
                base.Update();
            }

            public void Refresh(object other)
            {
                UpdateBinding(other);
            }
        }

        private sealed class DeviceViewModel : ConfigurationViewModel
        {
            public readonly List<IConfigurationDto> Loaded = new List<IConfigurationDto>();

            public override void LoadFromConfigurationDto(IEnumerable<IConfigurationDto> configurations)
            {
                Loaded.AddRange(configurations);
            }
        }

        [Fact]
        public void ViewModelBase_RaisesPropertyChanged_AndUpdateBindingRefreshesAllPropertiesOfTheGivenViewModel()
        {
            var page = new PageViewModel();
            var other = new PageViewModel();
            var names = new List<string>();
            var otherNames = new List<string>();
            page.PropertyChanged += (s, e) => names.Add(e.PropertyName);
            other.PropertyChanged += (s, e) => { Assert.Same(other, s); otherNames.Add(e.PropertyName); };

            page.DisplayName = "Zones";
            page.Update();
            page.Refresh(other);

            Assert.Equal(new[] { "DisplayName", string.Empty }, names);
            Assert.Equal(new[] { string.Empty }, otherNames);
        }

        [Fact]
        public void RelayCommand_ExecutesOnlyWhenItsPredicateAllows()
        {
            var executed = new List<object>();
            var command = new RelayCommand(p => executed.Add(p), p => (int)p > 0);

            Assert.True(command.CanExecute(1));
            Assert.False(command.CanExecute(0));
            command.Execute(0);
            command.Execute(5);

            Assert.Equal(new object[] { 5 }, executed);
            Assert.True(new RelayCommand(p => { }).CanExecute(null));
        }

        [Fact]
        public void Workspace_RefillsTheOperatorCollectionItsPagesHold_AndDeviceLoadWithOperationUsesTheDeviceLoad()
        {
            var device = new DeviceViewModel();
            var heldByPage = device.Operators;

            device.CreateOperatorViewModelList(new[] { new OperatorViewModel { Name = "A" } });
            device.CreateOperatorViewModelList(new[] { new OperatorViewModel { Name = "B" }, new OperatorViewModel { Name = "C" } });
            Assert.Equal(new[] { "B", "C" }, heldByPage.Select(o => o.Name));
            device.CreateOperatorViewModelList(null);
            Assert.Empty(heldByPage);

            var dto = new ConfigurationDto(new byte[] { 1 }, 134338560, TypeConfigEnum.Lun11);
            device.LoadFromConfigurationDto(new[] { dto }, LocalOperation.Read);
            Assert.Same(dto, device.Loaded.Single());
        }
    }
}
