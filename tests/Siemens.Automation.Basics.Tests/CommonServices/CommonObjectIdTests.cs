/*
 * Checks the common object id service with TestCommonObject, whose id holds the object's name and
 * whose WriteId names its parent as the next object. Its resolver looks names up in a static
 * dictionary. Ids made in the stable format are resolved back, written and parsed as text and
 * stream, resolved after their object is removed from the dictionary, and compared as prefixes.
 * Service calls Load on each access, and Dispose closes the contexts.
 */
using System;
using System.IO;
using Siemens.Automation.CommonServices.CommonObjectIdService;
using Xunit;

namespace Siemens.Automation.Basics.Tests.CommonServices
{
    public sealed class CommonObjectIdTests : IDisposable
    {
        private readonly CommonServicesContexts m_Contexts = new CommonServicesContexts();
        private ICommonObjectIdService Service => m_Contexts.Load<ICommonObjectIdService>("Siemens.Automation.CommonServices.CommonObjectIdService");

        public void Dispose() => m_Contexts.Dispose();

        [Fact]
        public void IdMadeForAnObjectResolvesBackToIt()
        {
            // Each test uses names of its own, because TestCommonObject.Objects is static and
            // shared by all tests.
            var commonObject = new TestCommonObject("Tank1");

            // TestCommonObject.WriteId writes the name and returns the parent, which is null for
            // this top object.
            CommonObjectId id = Service.GetCommonObjectId(commonObject, CommonObjectIdFormat.Stable);

            Assert.Equal(CommonObjectIdFormat.Stable, id.Format);
            Assert.Same(commonObject, Service.ResolveCommonObjectId(id));
        }

        [Fact]
        public void IdIsWrittenAndParsedAsTextAndStream()
        {
            CommonObjectId id = Service.GetCommonObjectId(new TestCommonObject("Tank2"), CommonObjectIdFormat.Stable);

            // The text form is expected to start with "<COID>", and parsing it is expected to give
            // an id equal to the original.
            string text = id.ToString();
            Assert.StartsWith("<COID>", text);
            Assert.Equal(id, CommonObjectId.Parse(text));

            var stream = new MemoryStream();
            id.WriteToStream(stream);
            // The stream is rewound so that reading starts where writing began.
            stream.Position = 0;
            Assert.Equal(id, CommonObjectId.ReadFromStream(stream));
        }

        [Fact]
        public void IdOfAVanishedObjectResolvesToNothing()
        {
            CommonObjectId id = Service.GetCommonObjectId(new TestCommonObject("Gone"), CommonObjectIdFormat.Stable);
            // Once the name is gone from the static dictionary, the resolver returns null for it.
            TestCommonObject.Objects.TryRemove("Gone", out _);

            // The try form reports the failure with false and a null object, while the plain form
            // throws UnresolvableIdException.
            Assert.False(Service.TryResolveCommonObjectId(id, out object resolved));
            Assert.Null(resolved);
            Assert.Throws<UnresolvableIdException>(() => Service.ResolveCommonObjectId(id));
        }

        [Fact]
        public void AnIdIsAPrefixOnlyOfTheIdsBelowIt()
        {
            var service = (ICommonObjectIdServiceWithPrefixDetection)Service;
            var tank = new TestCommonObject("Tank3");
            var otherTank = new TestCommonObject("Tank4");
            CommonObjectId tankId = service.GetCommonObjectId(tank, CommonObjectIdFormat.Stable);
            // This valve has the tank as parent, so the tank's id is expected to be a prefix of
            // its id. The other valve hangs under Tank4, so the tank's id is not a prefix of its
            // id.
            CommonObjectId valveId = service.GetCommonObjectId(new TestCommonObject("Valve3", tank), CommonObjectIdFormat.Stable);
            CommonObjectId otherValveId = service.GetCommonObjectId(new TestCommonObject("Valve4", otherTank), CommonObjectIdFormat.Stable);

            Assert.True(service.IsPrefix(tankId, valveId, tank));
            Assert.False(service.IsPrefix(tankId, otherValveId, tank));
        }

        [Fact]
        public void MalformedIdIsRejected()
        {
            // A tagged but malformed body fails TryParse and leaves the out value at EmptyId. Text
            // without the tags makes Parse throw FormatException.
            Assert.False(CommonObjectId.TryParse("<COID>zz</COID>", out CommonObjectId parsed));
            Assert.Equal(CommonObjectId.EmptyId, parsed);
            Assert.Throws<FormatException>(() => CommonObjectId.Parse("COID"));
        }
    }
}
