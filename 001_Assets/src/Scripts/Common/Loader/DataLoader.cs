/*
 * Turns YAML text into generic objects behind an abstract loader, whose Setup must run before Get.
 */
using YamlDotNet.Serialization;

namespace Pritaza
{
    public abstract class DataLoader
    {
        public abstract void Setup();

        public abstract object Get(string data);
    }

    public class YamlDataLoader : DataLoader
    {
        private Deserializer _Deserializer;

        public YamlDataLoader() : base() { }

        public override void Setup()
        {
            // Default settings apply, so Get returns nested dictionaries, lists and strings.
            this._Deserializer = new DeserializerBuilder().Build();
        }

        public override object Get(string data)
        {
            return this._Deserializer.Deserialize<object>(data);
        }
    }
}
