// Stand-in for the acquisition host program and its data-acquisition module (the DAI):
// the host's factory, published for the instrument at AcqFactory.rem.
using System;
using RaltaLia.AcqInterfaces;
using RaltaLia.LVDacEms.LVEmsCommon;

namespace RaltaLia.AcqHost
{
    /// <summary>
    /// Factory through which the instrument reaches the host's DAIs.
    /// </summary>
    public class HostFactory : MarshalByRefObject, IFactory
    {
        private readonly HostDai[] dais;

        /// <summary>Creates the factory; DAI i is served at index i.</summary>
        public HostFactory(params HostDai[] dais)
        {
            this.dais = dais;
        }

        /// <summary>Not offered by this host: always throws <see cref="NotSupportedException"/>.</summary>
        public object CreateInstance(Type interfaceType, object[] args)
        {
            throw new NotSupportedException("AcqHost creates no " + interfaceType);
        }

        /// <summary>Gives DAI <paramref name="index"/> for <see cref="IEmsDaiController"/>.</summary>
        public object GetMultiInstanceOf(Type type, int index)
        {
            if (type == null || type.FullName != typeof(IEmsDaiController).FullName)
            {
                throw new NotSupportedException("AcqHost serves no " + type);
            }
            if (index < 0 || index >= dais.Length)
            {
                throw new ArgumentOutOfRangeException("index", index, "AcqHost has " + dais.Length + " DAI");
            }
            return dais[index];
        }

        /// <summary>The factory lives as long as the host.</summary>
        public override object InitializeLifetimeService()
        {
            return null;
        }
    }
}
