/*
 * Checks the file-backed parameter store and the helpers beside it. Serial and printer settings go
 * through binary serialization into files in the working directory, one per barcode type, and a
 * binder accepts only the two parameter classes. JsonTools stores text as hex and maps objects to
 * and from JSON, and CommandItem builds a query and its expected answer from a number and a value.
 * Each test runs in its own temp working directory, created by the constructor and removed by
 * Dispose.
 */
using System;
using System.IO;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using CustomSeries;
using Xunit;

namespace Tests
{
    // SaveParamters keeps its files next to the working directory: each test gets a temp one.
    public class CustomSeriesStorageTests : IDisposable
    {
        /// <summary>
        /// xUnit creates a new instance for every test, so each test gets its own root and restores
        /// its own previous directory.
        /// </summary>
        readonly string oldDir = Environment.CurrentDirectory;
        readonly string root = Path.Combine(Path.GetTempPath(), "t8-" + Guid.NewGuid().ToString("N"));

        public CustomSeriesStorageTests()
        {
            Directory.CreateDirectory(Path.Combine(root, "work"));
            Environment.CurrentDirectory = Path.Combine(root, "work");
        }

        public void Dispose()
        {
            Environment.CurrentDirectory = oldDir;
            // Deletes the whole tree, including every file the store wrote.
            Directory.Delete(root, true);
        }

        [Fact]
        public void SerialAndPrinterSettingsAreSavedAndReadBack()
        {
            // Before anything is written there is no file, and the getter returns null instead of
            // throwing.
            Assert.Null(SaveParamters.GetParamtersFromRegedit());
            SaveParamters.WriteToRegedit(new SereiesParameters { chuankouhao = 3, botelv = 115200, databit = 8, stopbit = 1, jiaoyanwei = 2 });
            SereiesParameters sp = SaveParamters.GetParamtersFromRegedit();
            Assert.Equal(new[] { 3, 115200, 8, 1, 2 }, new[] { sp.chuankouhao, sp.botelv, sp.databit, sp.stopbit, sp.jiaoyanwei });

            var types = new[] { eBarCodeType.mmcu_id, eBarCodeType.mimei_id, eBarCodeType.mccid_id, eBarCodeType.bb_id };
            Assert.Null(SaveParamters.GetBarCodeParamtersFromRegedit(eBarCodeType.bb_id));
            foreach (eBarCodeType t in types)
                SaveParamters.WriteToRegedit(new BarocdeParamters { driver = "打印机" + t, checkBox_BarcodeWord = true }, t);
            foreach (eBarCodeType t in types)
            {
                BarocdeParamters bp = SaveParamters.GetBarCodeParamtersFromRegedit(t);
                Assert.Equal("打印机" + t, bp.driver);
                Assert.True(bp.checkBox_BarcodeWord);
            }
            // eNone has no file of its own and comes back null.
            Assert.Null(SaveParamters.GetBarCodeParamtersFromRegedit(eBarCodeType.eNone));
        }

        [Fact]
        public void AFileHoldingAnotherTypeFailsToLoad()
        {
            // The serial file under a printer type's name passes the binder and fails the cast.
            SaveParamters.WriteToRegedit(new SereiesParameters { chuankouhao = 1 });
            // The serial file is copied under the bb_id file name, so the load finds a permitted
            // type of the wrong class.
            File.Copy(Environment.CurrentDirectory + "\\SerialPort", Environment.CurrentDirectory + "\\barcodeparamters_bb_id");
            Assert.Throws<InvalidCastException>(() => SaveParamters.GetBarCodeParamtersFromRegedit(eBarCodeType.bb_id));

            // Any type outside the two parameter classes is refused by the binder.
            using (FileStream fs = File.Create(Environment.CurrentDirectory + "\\SerialPort"))
                new BinaryFormatter().Serialize(fs, new Version(1, 2));
            // A Version object is written over the serial file; the binder refuses it during
            // deserialization.
            Assert.Throws<SerializationException>(() => SaveParamters.GetParamtersFromRegedit());
        }

        [Fact]
        public void JsonToolsStoresTextAsHexAndMapsObjects()
        {
            string file = Path.Combine(Environment.CurrentDirectory, "cfg.txt");
            JsonTools.WriteFile(file, "参数A");
            // The file holds the UTF-8 bytes as uppercase hex: three bytes for each of the two
            // Chinese characters, then 41 for A.
            Assert.Equal("E58F82E695B041", File.ReadAllText(file));
            Assert.Equal("参数A", JsonTools.ReadFile(file));
            // A missing file reads as an empty string, not an exception.
            Assert.Equal("", JsonTools.ReadFile(Path.Combine(Environment.CurrentDirectory, "none.txt")));

            string json = JsonTools.ObjectToJson(new ServerCfgValues { REA = 1, CfgName = "127.0.0.1", CfgPort = 20000, MSG = "成功" });
            // JsonToObject takes a template instance and returns object, so the result is cast
            // back.
            var back = (ServerCfgValues)JsonTools.JsonToObject(json, new ServerCfgValues());
            Assert.Equal("127.0.0.1:20000:1:成功", back.CfgName + ":" + back.CfgPort + ":" + back.REA + ":" + back.MSG);
        }

        [Fact]
        public void CommandItemGivesQueryAndExpectedAnswer()
        {
            var item = new CommandItem(5, "on");
            // Number 5 with value "on" gives the query BBF+GETPARA=5 and the expected reply
            // +Para:5,on, each ending in \r.
            Assert.Equal("BBF+GETPARA=5\r", item.SelectCommand);
            Assert.Equal("+Para:5,on\r", item.SelectResult);
            // Empty text turns both strings empty, so there is nothing to query or match.
            item.Text = "";
            Assert.Equal("", item.SelectCommand);
            Assert.Equal("", item.SelectResult);
        }
    }
}
