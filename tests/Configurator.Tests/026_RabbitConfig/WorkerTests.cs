using System;
using System.Linq;
using System.Threading.Tasks;
using Newtonsoft.Json.Linq;
using RabbitConfig;
using Stubs.RabbitCloud;
using Xunit;

namespace Configurator.Tests.Rabbit
{
    public class WorkerTests
    {
        private const string Company = "c42";
        private const string Device = "lun_00A1B2";

        private static Worker Worker(RabbitCloudStub cloud, string companyId = Company)
        {
            var config = new ConfigWorker { DeviceId = Device, CompanyId = companyId, User = "u", Password = "p" };
            return new Worker(config, cloud.Factory) { ReadTimeout = 300, WriteTimeout = 300 };
        }

        [Fact]
        public async Task ParamMAndConfigurationBlockAreReadFromThePanel()
        {
            var cloud = new RabbitCloudStub(Company, Device) { AppId = "197", AppVer = "3", BootVer = "1", ConfComp = "2", Lock = "on" };
            for (var i = 0; i < cloud.Config.Length; i++)
                cloud.Config[i] = (byte)(i * 3);

            using (var worker = Worker(cloud))
            {
                var m = await worker.CmdMAsync();
                var block = await worker.ReadConfigAsync(1024, 16);

                Assert.Equal(new[] { "197", "3", "1", "2", "on" }, new[] { m.AppId, m.AppVer, m.BootVer, m.ConfComp, m.Lock });
                Assert.Equal(cloud.Config.Skip(1024).Take(16), block);
            }

            var read = cloud.Published[1];
            Assert.Equal("c42-company", read.Item1);
            Assert.Equal("lun_00A1B2.arcCmd", read.Item2);
            var json = JObject.Parse(read.Item3);
            Assert.Equal("read", (string)json["cmd"]);
            Assert.Equal("config", (string)json["type"]);
            Assert.Equal(1024, (int)json["addr"]);
            Assert.Equal(16, (int)json["size"]);
        }

        [Fact]
        public async Task UsersBlockWrittenIsReadBackAndKeysAreRead()
        {
            var cloud = new RabbitCloudStub(Company, Device);
            cloud.Keys[5] = "00AB12CD";
            var users = Enumerable.Range(0, 512).Select(i => (byte)(255 - i)).ToArray();

            using (var worker = Worker(cloud))
            {
                await worker.WriteUsersAsync(512, 512, users);

                Assert.Equal(users, cloud.Users.Skip(512).Take(512));
                Assert.Equal(users, await worker.ReadUsersAsync(512, 512));
                Assert.Equal("00AB12CD", await worker.ReadKeyAsync(5, "All"));
            }
        }

        [Fact]
        public async Task SilentPanel_TimesOut()
        {
            var cloud = new RabbitCloudStub(Company, Device) { Silent = true };

            using (var worker = Worker(cloud))
                await Assert.ThrowsAsync<TimeoutException>(() => worker.ReadConfigAsync(0, 1024));
        }

        [Fact]
        public async Task PanelErrorsAndWrongAnswersAreDeviceExceptions()
        {
            var cloud = new RabbitCloudStub(Company, Device);

            using (var worker = Worker(cloud))
            {
                // the panel refuses a block outside its memory
                var e = await Assert.ThrowsAsync<DeviceException>(() => worker.ReadConfigAsync(4000, 1024));
                Assert.Equal("bad block", e.Message);
                await Assert.ThrowsAsync<DeviceException>(() => worker.ReadKeyAsync(9, "All"));

                // an answer for another block is not taken for the one asked
                cloud.RawAnswer = "{\"id\":\"3\",\"cmd\":\"read\",\"result\":\"ok\",\"type\":\"config\",\"addr\":0,\"size\":2,\"data\":\"0102\"}";
                await Assert.ThrowsAsync<DeviceException>(() => worker.ReadConfigAsync(16, 2));
            }
        }

        [Fact]
        public async Task BrokenAnswerMissingCompanyOrNoBrokerAreWorkerExceptions()
        {
            var cloud = new RabbitCloudStub(Company, Device) { RawAnswer = "not json" };

            using (var worker = Worker(cloud))
                await Assert.ThrowsAsync<WorkerException>(() => worker.CmdMAsync());

            using (var worker = Worker(cloud, companyId: null))
                await Assert.ThrowsAsync<WorkerException>(() => worker.CmdMAsync());

            // the real RabbitMQ.Client connection, to a port where no broker listens
            var config = new ConfigWorker { DeviceId = Device, CompanyId = Company, Host = "127.0.0.1:1" };
            using (var worker = new Worker(config))
                await Assert.ThrowsAsync<WorkerException>(() => worker.CmdMAsync());
        }
    }
}
