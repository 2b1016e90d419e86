using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Xml;
using Siemens.Automation.Basics;
using Siemens.Automation.Basics.Collections.Generic;
using Siemens.Automation.ComponentContracts;

namespace Siemens.Automation.CommonServices
{
	/// <summary>
	/// For a machine tool, a way to describe when a lubrication pump or a
	/// chip conveyor has to be turned on or off.
	/// </summary>
	/// <remarks>
	/// <para>
	/// 	A decision has an arbitrary number of sensors and calculates the ON/OFF
	/// 	state, just as a truth table does.  By adding actors you can update
	/// 	these whenever the decision state switches.
	/// </para>
	/// <para>
	/// 	Usually a decision isn't created by code but the contents are defined
	/// 	by using XML.  You only need to access the decision object to register
	/// 	for the DecisionChange event (nudging you e.g. to switch on a pump), but you
	/// 	can do that within DecisionTable subclasses.
	/// </para>
	/// <para>
	/// 	A decision is said to be in active mode when it is registered at its
	/// 	sensors' events in order to be woken whenever a sensed value changes.
	/// 	Then, whenever the event handler recalculates the new decision value,
	/// 	it will call back with DecisionChanged and/or (if the calculated
	/// 	decision has a bool actor) set the new decision state.
	/// </para>
	/// </remarks>
	/// <seealso cref="IActor"/>
	/// <seealso cref="ISensor"/>
	/// <seealso cref="DecisionTable"/>
	[PublicUse]
	public class Decision : IDisposable, IDecisionActive
	{
		/// <param name="active">
		/// Active mode is registered at the sensors (i.e. is able to react
		/// quickly to events), passive mode must be provided with sensor values
		/// by calling <see cref="Evaluate"/>, afterwards or occasionally.
		/// </param>
		/// <param name="sensors">
		/// Sensor dictionary needed to get the right ISensor instances for the
		/// sensor names.  For active mode, you need
		/// <see cref="Siemens.Automation.Basics.GenericSensor"/> instances here, for passive mode just
		/// <see cref="Siemens.Automation.Basics.Sensor"/> instances.
		/// </param>
		/// <param name="sensorNames">
		/// The i-th name of this table corresponds to the i-th positive value
		/// array and the i-th sensor inside the states.
		/// </param>
		/// <param name="positiveValues">
		/// The i-th value is the positive value to pass to the sensor specified
		/// by the i-th elements in this argument and the <paramref name="sensorNames"/>
		/// table.
		/// </param>
		/// <param name="filterStates">
		/// A value of <paramref name="filterStates"/>[n] describes low and high
		/// state of filter sensors:  If the sensor is on, the i-th bit is on,
		/// but off otherwise.  These flags are and-masked by <paramref name="filterMasks"/>[n]
		/// first and must result in a value equal to <paramref name="filterStates"/>[n].
		/// This state is combined with the check states below.
		/// If the arrays are empty, the filter state is assumed to be <paramref name="logicStates"/>
		/// and the filter is deactivated.
		/// </param>
		/// <param name="filterMasks">
		/// See the <paramref name="filterStates"/> description.
		/// </param>
		/// <param name="checkMasks">
		/// Use the masks to specify which sensors are don't care for a possible
		/// state.
		/// </param>
		/// <param name="actors">
		/// Actors are consulted whenever the decision switches its state.
		/// Depending on the decision state, the IActor method may be asked to
		/// do nothing.
		/// </param>
		/// <exception cref="DecisionTableException">
		/// In rare circumstances.  Most commonly, this signalizes that the
		/// requested sensors weren't available in the <paramref name="sensors"/>
		/// collection.
		/// </exception>
		/// <exception cref="ArgumentNullException">
		/// <paramref name="sensors"/> or <paramref name="sensorNames"/> or
		/// <paramref name="positiveValues"/> or
		/// <paramref name="checkStates"/> or <paramref name="checkMasks"/>
		/// </exception>
		public virtual void InitActive(Hashtable sensors,
			string[] sensorNames, object [][] positiveValues,
			int[] filterStates, int[] filterMasks,
			int[] checkStates, int[] checkMasks, IActor[] actors)
		{
			InitDecision(sensors, sensorNames, positiveValues,
				filterStates, filterMasks, checkStates, checkMasks, actors, true);
		}


		/// <summary>
		/// Initialize for passive mode, i.e. <em>don't</em> listen to sensors
		/// for changes.
		/// </summary>
		public virtual void InitPassive(Hashtable sensors, XmlNode node)
		{
			if (sensors == null)
				throw new ArgumentNullException("sensors");
			if (node == null)
				throw new ArgumentNullException("node");

			// IsStartElement in ParseXml moves this fresh reader onto the given node itself.
			XmlNodeReader reader = new XmlNodeReader(node);
			try
			{
				this.InitPassive(sensors, reader);
			}
			finally
			{
				reader.Close();
			}
		}


		/// <summary>
		/// Initialize for passive mode, i.e. <em>don't</em> listen to sensors
		/// for changes.
		/// </summary>
		public virtual void InitPassive(Hashtable sensors, XmlReader reader)
		{
			string[] sensorNames;
			object[][] positiveValues;

			int[] checkStates, checkMasks, filterStates, filterMasks;

			IActor[] actors;

			ParseXml(reader, out sensorNames, out positiveValues,
				out filterStates, out filterMasks, out checkStates, out checkMasks, out actors);

			this.InitPassive(sensors, sensorNames, positiveValues, filterStates, filterMasks, checkStates, checkMasks, actors);
		}


		/// <summary>
		/// Initialize for passive mode, i.e. <em>don't</em> listen to sensors
		/// for changes.
		/// </summary>
		public virtual void InitPassive(Hashtable sensors, string description)
		{
			StringReader stringReader = new StringReader(description);
			XmlTextReader reader = new XmlTextReader(stringReader);
			try
			{
				this.InitPassive(sensors, reader);
			}
			finally
			{
				// The XmlTextReader is closed before the StringReader it reads from.
				reader.Close();
				stringReader.Close();
			}
		}


		/// <summary>
		/// Initialize for passive mode, i.e. <em>don't</em> listen to sensors
		/// for changes.
		/// </summary>
		public virtual void InitPassive(Hashtable sensors,
			string[] sensorNames, object [][] positiveValues,
			int[] filterStates, int[] filterMasks,
			int[] checkStates, int[] checkMasks, IActor[] actors)
		{
			InitDecision(sensors, sensorNames, positiveValues,
				filterStates, filterMasks, checkStates, checkMasks, actors, false);
		}

		/// <summary>
		/// Fill the decision object with data from the given <see cref="Decision"/> XmlNode.
		/// </summary>
		/// <remarks>
		/// This init method may be used when a pump, for example, can be switched on
		/// in several ways and you cannot specify this in one truth table.  Usually you
		/// have one decision object for a physical machine tool or parts thereof.
		/// </remarks>
		/// <seealso cref="InitPassive"/>
		/// <seealso cref="InitActive"/>
		public virtual void InitActive(Hashtable sensors, XmlNode node)
		{
			if (sensors == null)
				throw new ArgumentNullException("sensors");
			if (node == null)
				throw new ArgumentNullException("node");

			XmlNodeReader reader = new XmlNodeReader(node);
			try
			{
				this.InitActive(sensors, reader);
			}
			finally
			{
				reader.Close();
			}
		}


		/// <summary>
		/// Fill the decision object with data from the XML reader.
		/// </summary>
		/// <param name="sensors">
		/// All sensors to use within the decision calculation are retrieved from
		/// this hashtable.  In active mode, they have to be supporting
		/// the interface <see cref="GenericSensor"/>.
		/// </param>
		/// <param name="reader">
		/// An XmlReader instance describing a decision in well-known markup.  A typical
		/// XML string passed into this method may look like the following:
		/// <code>
		/// &lt;Decision&gt;
		/// 	&lt;Sensors&gt;
		/// 		&lt;Sensor Number="1" Name="PositiveSafetyRelais" Type="string"&gt;
		/// 			&lt;Success&gt;State1&lt;/Success&gt;
		/// 		&lt;/Sensor&gt;
		/// 		&lt;Sensor Number="2" Name="BottomDoor" Type="string"&gt;
		/// 			&lt;Success&gt;State1&lt;/Success&gt;
		/// 		&lt;/Sensor&gt;
		/// 		&lt;Sensor Number="3" Name="TopDoor" Type="string"&gt;
		/// 			&lt;Success&gt;State3&lt;/Success&gt;
		/// 		&lt;/Sensor&gt;
		/// 	&lt;/Sensors&gt;
		/// 	&lt;Logic&gt;
		/// 		&lt;ValidState&gt;
		/// 			&lt;SensorState Number="1" State="true"/&gt;
		/// 			&lt;SensorState Number="2" State="true"/&gt;
		/// 			&lt;SensorState Number="3" State="true"/&gt;
		/// 		&lt;/ValidState&gt;
		/// 	&lt;/Logic&gt;
		/// 	&lt;Actors&gt;
		/// 		&lt;Actor Name="Siemens.Automation.Basics.Gadgets.Actor,Siemens.Automation.Basics" Param="IO.DO_LubricationPump" Inverted="false" /&gt;
		/// 	&lt;/Actors&gt;
		/// &lt;/Decision&gt;
		/// </code>
		/// </param>
		public virtual void InitActive(Hashtable sensors, XmlReader reader) {
			string[] sensorNames;
			object [][] positiveValues;
			int[] checkStates, checkMasks, filterStates, filterMasks;
			IActor[] actors;

			ParseXml(reader, out sensorNames, out positiveValues,
				out filterStates, out filterMasks, out checkStates, out checkMasks, out actors);

			this.InitActive(sensors, sensorNames, positiveValues,
				filterStates, filterMasks, checkStates, checkMasks, actors);
		}


		/// <summary>
		/// Fill the decision object with data from the given string.
		/// </summary>
		/// <see cref="InitActive(Hashtable, XmlReader)"/>
		public virtual void InitActive(Hashtable sensors, string description) {
			StringReader stringReader = new StringReader(description);
			XmlTextReader reader = new XmlTextReader(stringReader);
			try
			{
				this.InitActive(sensors, reader);
			}
			finally
			{
				reader.Close();
				stringReader.Close();
			}
		}


		/// <summary>
		/// Clean-up.  Suppresses finalization of this object.
		/// </summary>
		public void Dispose() {
			Dispose(true);
			GC.SuppressFinalize(this);
		}


		/// <summary>
		/// Indicates whether this instance is registered at sensors to get quick
		/// notification ("active" mode) or if you're responsible for updating
		/// the sensor values from time to time.
		/// </summary>
		public bool IsActive
		{
			get { return m_Active; }
		}


		bool IDecisionActive.Active
		{
			get { return m_Active; }
			set
			{
				// Only a real change registers or unregisters, so setting the same value twice
				// never adds the handler twice.
				if (m_Active != value)
				{
					m_Active = value;
					if (value)
						RegisterForSensorEvents();
					else
						UnregisterFromSensorEvents();
				}
			}
		}


		/// <summary>
		/// Unregisters from the sensors if the decision is active.
		/// </summary>
		protected virtual void Dispose(bool disposing) {
			// Only the sensor handlers are released; m_Active is left unchanged.
			if (disposing && m_Active)
				UnregisterFromSensorEvents();
		}


		/// <summary>
		/// Compute the decision state using the actual values of the sensors.
		/// </summary>
		/// <returns>True if the decision evaluates to true.</returns>
		public virtual bool Evaluate() {
			// In active mode the cached output, kept current by the sensor events, is returned
			// without reading the sensors; passive mode reads every sensor on each call.
			if (m_Active)
				return m_LastOutput;

			int inputs = ReadInputs();
			return Recalculate(inputs);
		}


		/// <summary>
		/// Evaluate the filter.
		/// </summary>
		/// <remarks>
		/// The decision has a filter, which lets it ignore those sensor changes
		/// which aren't relevant.  This method may be used to find out whether
		/// the current sensor state makes that decision actually relevant.
		/// </remarks>
		public bool EvaluateFilter() {
			int inputs = ReadInputs();
			return RecalculateFilter(inputs);
		}


		/// <summary>
		/// A <see cref="DecisionChanged"/> event is raised each time the
		/// decision value evaluates to True.
		/// </summary>
		public event EventHandler<DecisionChangedEventArgs> DecisionChanged {
			add { m_DecisionChanged += value; }
			remove { m_DecisionChanged -= value; }
		}


		/// <summary>
		/// Add an actor object that will be consulted according to the decision.
		/// </summary>
		/// <remarks>
		/// An actor is typically used for uniquely assigned activities.  For
		/// example, whenever a pump decision evaluates to true, you may want
		/// to turn a bit of hardware on.  An actor, in contrast to a
		/// <see cref="DecisionChanged"/> handler can give an explicit OFF signal.  Be careful
		/// to not set the same actor twice within two decisions.  This is a
		/// common pitfall, most often you will want to use just one decision for
		/// one specific resource.  A pump, for example, should not have
		/// contradicting decisions.
		/// </remarks>
		/// <param name="actor">
		/// An actor object to register.
		/// </param>
		/// <exception cref="ArgumentNullException">
		/// <paramref name="actor"/> is null.
		/// </exception>
		public virtual void AddActor(IActor actor) {
			if (actor == null)
				throw new ArgumentNullException("actor");

			// The same actor may be added more than once and then receives each state once per
			// entry.
			m_Actors.Add(actor);

			// set the initial value
			if (m_Active)
				actor.State = m_LastOutput;
		}


		/// <summary>
		/// Removes the actor from affecting upcoming switching calls.
		/// </summary>
		public virtual void RemoveActor(IActor actor) {
			// Removes one occurrence only.
			m_Actors.Remove(actor);
		}


		/// <summary>
		/// The decision switches <see cref="IActor.State"/> on actors
		/// (given that it has been calculated new).
		/// </summary>
		/// <remarks>
		/// You may want to use this method if you're in the process of a
		/// calculation and want to outplay all known states.
		/// </remarks>
		public virtual void UpdateActors(bool state)
		{
			foreach (IActor actor in m_Actors)
				actor.State = state;
		}


		/// <summary>
		/// Search for the sensors given in the <paramref name="sensors"/> table and set
		/// the internal reference in the <see cref="SensorData"/> instances, i.e. only use
		/// this method if you're responsible for the decision object's life-time.
		/// </summary>
		/// <remarks>
		/// This method is useful to register the decision state early (for the init process
		/// of a program, for example), then register default states to the sensors to connect
		/// to and finally update the decision with this method.
		/// </remarks>
		public void UpdateDecision(Hashtable sensors)
		{
			if (sensors == null)
				throw new ArgumentNullException("sensors");


			foreach (SensorData sensorData in m_Sensors)
			{
				// Only unresolved slots are filled, so sensors already resolved are never
				// registered twice.
				if (sensorData.Sensor == null)
				{
					ISensor sensor = sensors[sensorData.SensorName] as ISensor;
					if (sensor != null)
					{
						sensorData.Sensor = sensor;
						// In active mode a sensor resolved late is registered at once, so it also
						// reports changes.
						if (m_Active)
							sensorData.Sensor.AddDelegate(SensorChangedHandler, sensorData.PositiveValues);
					}
				}
			}
		}


		private void ClearSensors()
		{
			// Handlers must be removed while the old SensorData entries are still there, since
			// they hold the sensor references.
			if (m_Active)
			{
				UnregisterFromSensorEvents();
				m_Active = false;
			}
			m_Sensors.Clear();
		}


		private void RegisterForSensorEvents()
		{
			foreach (SensorData sensorData in m_Sensors)
			{
				if (sensorData.Sensor != null)
					sensorData.Sensor.AddDelegate(SensorChangedHandler, sensorData.PositiveValues);
			}
		}


		private void UnregisterFromSensorEvents()
		{
			foreach (SensorData sensorData in m_Sensors)
			{
				if (sensorData.Sensor != null)
					sensorData.Sensor.RemoveDelegate(SensorChangedHandler);
			}
		}


		private void SensorChangedHandler(ISensor sensor, bool state)
		{
			// figure out the sensor index
			short i = 0;
			// The sensor is matched by reference; an index of this sensor also selects its bit.
			for (; i < m_Sensors.Count; i++)
			{
				if (m_Sensors[i].Sensor == sensor)
					break;
			}
			if (i >= m_Sensors.Count)
				throw new DecisionTableException("An unregistered sensor sent data. How could this happen?");

			// Tracks the newest sensor time seen; it is copied to Timestamp only when
			// DecisionChanged fires.
			if (sensor.Timestamp > m_SensorTimestamp)
				m_SensorTimestamp = sensor.Timestamp;

			// translate the binary status of the sensor into bits (specifically set the
			// bit it corresponds to)
			SetSensorState(ref m_LastInputs, i, state);

			// recalculate the decision state
			RecalculateLastOutput();

			// compute actor outputs
			UpdateActors(m_LastOutput);
		}


		// sets the decision state according to the known sensors and their last
		// values.  This routine is invoked on sensor events, obviously.
		private void RecalculateLastOutput()
		{
			m_LastOutput = Recalculate(m_LastInputs);

			// fire a change event if the decision evaluates to True
			if (m_LastOutput == true && m_DecisionChanged != null)
			{
				// first update the timestamp
				if (m_SensorTimestamp > m_Timestamp)
					m_Timestamp = m_SensorTimestamp;

				m_DecisionChanged(this, new DecisionChangedEventArgs(m_LastOutput));
			}
		}


		private int ReadInputs()
		{
			int inputs = 0;
			for (short i = 0; i < m_Sensors.Count; i++)
			{
				SensorData sensorData = m_Sensors[i];
				if (sensorData != null)
				{
					ISensor sensor = sensorData.Sensor;
					if (sensor != null)
					{
						if (sensor.Timestamp > m_SensorTimestamp)
							m_SensorTimestamp = sensor.Timestamp;
						SetSensorState(ref inputs, i, sensor.Output(sensorData.PositiveValues));
					}
				}
			}

			return inputs;
		}


		// sets or clears the bit of the given index in the bit field, i.e. the n-th bit
		// shows whether the sensor that has been registered as the n-th sensor
		// is on (true) or off (false).
		private static void SetSensorState(ref int bitfield, short index, bool state)
		{
			// Clearing uses the complement of the bit, so every other sensor's bit stays as it
			// was.
			uint state_mask = (uint) s_Bits[index];

			if (state)
				bitfield |= (int) state_mask;
			else
				bitfield &= ~((int)state_mask);
		}


		// return true if any of the the possible states are fulfilled by the sensors
		private bool Recalculate(int inputs) {
			// A row matches when the inputs, reduced to the row's mask, equal the row's state.
			// Example: mask 5 (binary 101) and state 1 (binary 001) need sensor 1 on and sensor 3
			// off, while sensor 2 is don't care. The first matching row decides, so the order of
			// rows does not change the result.
			for (int i = 0; i < m_CheckStates.Count; i++)
			{
				if ((inputs & m_CheckMasks[i]) == m_CheckStates[i])
					return true;
			}

			return false;
		}


		private bool RecalculateFilter(int inputs) {
			// With no filter rows the logic rows are used instead.
			if (m_FilterStates.Count == 0)
				return Recalculate(inputs);
			for (int i = 0; i < m_FilterStates.Count; i++)
			{
				if ((m_FilterStates[i]) == (inputs & m_FilterMasks[i]))
					return true;
			}

			return false;
		}


		// Parse the Decision XmlReader and return the found states as back arguments.
		// For the first two, the n-th element of the sensorname array corresponds to
		// the n-th element positive values argument, i.e. which positive state specifier
		// to pass with that specific sensor instance.
		// For the state and mask arguments, the n-th element describes the n-th valid state of the
		// decision.
		private static void ParseXml(XmlReader reader,
			out string[] sensornames, out object [][] positivevalues,
			out int[] filterstates, out int[] filtermasks, out int[] checkstates, out int[] checkmasks, out IActor[] actors)
		{
			// The reader must sit on the Decision start element; IsStartElement first moves past
			// whitespace and declarations, so a reader that has not read anything yet also works.
			// Each child parser returns on its own end element, and the outer Read then steps past
			// it.
			if (!reader.IsStartElement("Decision")) throw new ArgumentException("The start element has to be named 'Decision'.");

			IList<string> sensornameArray = new List<string>();
			List<object[]> positivevaluesArray = new List<object[]>();
			IList<int> validstateArray = new List<int>();
			IList<int> maskArray = new List<int>();
			IList<int> filterstateArray = new List<int>();
			IList<int> filtermaskArray = new List<int>();

			IList<IActor> actorArray = null;

			int index = 0;

			actors = null;

			while (reader.NodeType != XmlNodeType.EndElement ||
				reader.Name != "Decision")
			{
				if (reader.IsStartElement())
				{
					switch (reader.Name)
					{
					case "Sensors":
						ParseXmlSensors(reader, sensornameArray, positivevaluesArray);
						index = sensornameArray.Count;
						break;

					case "Filter":
						ParseXmlStates(reader, "Filter", filterstateArray, filtermaskArray, index);
						break;

					case "Logic":
						ParseXmlStates(reader, "Logic", validstateArray, maskArray, index);
						break;

					case "Actors":
						actorArray = ParseXmlActors(reader);
						break;
					}
				}

				if (reader.NodeType != XmlNodeType.EndElement ||
					reader.Name != "Decision")
					reader.Read();
			}

			sensornames = sensornameArray.ToArray();
			positivevalues = positivevaluesArray.ToArray();

			filterstates = filterstateArray.ToArray();
			filtermasks = filtermaskArray.ToArray();

			checkstates = validstateArray.ToArray();
			checkmasks = maskArray.ToArray();

			// Without any usable actor this stays null, which InitDecision accepts.
			if (actorArray != null && actorArray.Count > 0)
				actors = actorArray.ToArray();
		}


		// parses a number of sensor elements
		private static void ParseXmlSensors(XmlReader reader,
			IList<string> sensorNameArray, IList<object[]> positiveValuesArray)
		{
			if (!reader.IsStartElement("Sensors"))
				throw new ArgumentException("The start element has to be named 'Sensors'.");

			while (reader.NodeType != XmlNodeType.EndElement || reader.Name != "Sensors")
			{
				if (reader.IsStartElement("Sensor"))
				{
					string name;
					int number;
					object[] positiveValue = ParseXmlSensor(reader, out name, out number);

					// grow the lists up to the sensor number, then assign the elements
					while (number >= sensorNameArray.Count)
					{
						sensorNameArray.Add(null);
						positiveValuesArray.Add(null);
					}

					sensorNameArray[number] = name;
					positiveValuesArray[number] = positiveValue;
				}

				if (reader.NodeType != XmlNodeType.EndElement ||
					reader.Name != "Sensors")
					reader.Read();
			}

			// check for not empty slots
			foreach (object o in sensorNameArray)
			{
				if (o == null)
					throw new DecisionTableException("Sensors have to be numbered in a rising chain without holes.");
			}
		}


		private static object[] ParseXmlSensor(XmlReader reader, out string name, out int number)
		{
			if (!reader.IsStartElement("Sensor"))
				throw new ArgumentException("The start element has to be named 'Sensor'.");

			name = reader.GetAttribute("Name");
			// An Int32 parse error or a missing Number attribute is not caught here and leaves the
			// lists as they are.
			number = Int32.Parse(reader.GetAttribute("Number"), CultureInfo.InvariantCulture) - 1;
			string parameterType = reader.GetAttribute("Type");

			IList<object> positiveValuesArray = new List<object>();

			while (reader.NodeType != XmlNodeType.EndElement || reader.Name != "Sensor")
			{
				if (reader.IsStartElement("Success"))
				{
					// Each Success child adds one positive value, parsed according to the Type
					// attribute. Only "bool" and "string" are accepted, and the type is checked
					// only when a Success element is present.
					switch (parameterType)
					{
						case "bool":
							positiveValuesArray.Add(Boolean.Parse(reader.ReadInnerXml()));
							break;
						case "string":
							positiveValuesArray.Add(reader.ReadInnerXml());
							break;
						default:
							throw new DecisionTableException($"unknown sensor type attribute: '{parameterType}'.");
					}
					// ReadInnerXml has already moved past the element.
					continue;
				}

				if (reader.NodeType != XmlNodeType.EndElement ||
					reader.Name != "Sensor")
					reader.Read();
			}

			return positiveValuesArray.ToArray();
		}


		private static void ParseXmlStates(XmlReader reader,
			string parentName,
			ICollection<int> states, ICollection<int> masks, int sensorCount)
		{
			if (!reader.IsStartElement(parentName))
				throw new ArgumentException($"The start element has to be named '{parentName}'.");

			while (reader.NodeType != XmlNodeType.EndElement || reader.Name != parentName)
			{
				if (reader.IsStartElement("ValidState"))
				{
					int mask;
					int state;
					ParseXmlState(reader, out state, out mask, sensorCount);

					states.Add(state);
					masks.Add(mask);
				}

				if (reader.NodeType != XmlNodeType.EndElement || reader.Name != parentName)
					reader.Read();
			}
		}


		// retrieves a specific state and the mask fragmentarily filling in the sensor
		// states of a all-sensor state collection
		private static void ParseXmlState(XmlReader reader, out int state, out int mask, int sensorCount)
		{
			if (!reader.IsStartElement("ValidState"))
				throw new ArgumentException("The start element has to be named 'ValidState'.");

			state = 0;
			mask = 0;

			while (reader.NodeType != XmlNodeType.EndElement || reader.Name != "ValidState")
			{
				if (reader.IsStartElement("SensorState"))
				{
					// numbers given from 1-n but can be stored and used within
					// n bits
					short number = (short) (Int16.Parse(reader.GetAttribute("Number"), CultureInfo.InvariantCulture) - 1);
					// The count comes from the Sensors element read so far, so Sensors must come
					// before Filter and Logic in the XML; otherwise the count is 0 and every
					// SensorState is rejected.
					if (number >= sensorCount)
						throw new DecisionTableException("At least one sensor used in filter or logic is not defined");

					// Number="3" becomes index 2, so bit value 4 is set in the mask and, if State
					// is true, in the state too.
					SetSensorState(ref state, number, Boolean.Parse(reader.GetAttribute("State")));
					SetSensorState(ref mask, number, true);
				}

				if (reader.NodeType != XmlNodeType.EndElement ||
					reader.Name != "ValidState")
					reader.Read();
			}
		}


		// parse the actors (see IActor)
		private static IList<IActor> ParseXmlActors(XmlReader reader)
		{
			List<IActor> actors = null;

			if (!reader.IsStartElement("Actors"))
				throw new ArgumentException("The start element has to be named 'Actors'.");

			while (reader.NodeType != XmlNodeType.EndElement || reader.Name != "Actors")
			{
				if (reader.IsStartElement("Actor"))
				{
					IActor actor = ParseXmlActor(reader);
					if (actor != null)
					{
						if (actors == null)
							actors = new List<IActor>();
						actors.Add(actor);
					}
				}


				if (reader.NodeType != XmlNodeType.EndElement || reader.Name != "Actors")
					reader.Read();
			}

			return actors;
		}


		// parse a single actor as specified in the IActor interface
		private static IActor ParseXmlActor(XmlReader reader)
		{
			if (!reader.IsStartElement("Actor"))
				throw new ArgumentException("The start element has to be named 'Actor'.");


			// two args NEED to be here: the class name (use .NET style) and the parameter
			string actorName = reader.GetAttribute("Name");
			string parameter = reader.GetAttribute("Param");
			string inverted = reader.GetAttribute("Inverted");


			// CreateInstance respects the current AppDomain assemblies (i.e. Assembly.GetExecutingAssembly()),
			// but what if we're using an NUnit app and reference our own dll targetting that app?  Hence, the
			// assembly resolve event will look into all /bin folders for a fitting assembly.
			IActor actor;
			try
			{
				// A name without a comma is looked up in the default assembly named here.
				if (actorName.IndexOf(",", StringComparison.Ordinal) < 0)
					actorName = actorName + ",Siemens.Automation.CommonServices.dll";
				// The first comma-separated part is the type name and the second is passed as
				// an assembly path; further parts are ignored.
				string[] actordesc = actorName.Split(new char[] { ',' });
				actor = (IActor)(AssemblyFinder.Instance.LoadAssemblyByPath(actordesc[1])).CreateInstance(actordesc[0]);
			}
			catch (FileNotFoundException)
			{
				// A load failure yields no actor; ParseXmlActors drops null actors, so such an
				// entry is silently ignored.
				actor = null;
			}
			catch (ArgumentException)
			{
				actor = null;
			}
			catch (MissingMethodException)
			{
				actor = null;
			}
			catch (NotSupportedException)
			{
				actor = null;
			}

			// fill in the parameter (used by the IActor interface) like "DO_LubePump"
			if (actor != null)
			{
				// Attributes that are absent leave the actor's own defaults in place.
				if (parameter != null)
					actor.Parameter = parameter;

				if (inverted != null)
					actor.Inverted = Boolean.Parse(inverted);
			}

			return actor;
		}


		private void InitDecision(IDictionary sensors, IList<string> sensorNames,
			IList<object[]> positiveValues,
			IList<int> filterStates, IList<int> filterMasks,
			IList<int> checkStates, IList<int> checkMasks,
			ICollection<IActor> actors, bool active)
		{
			// An empty row list is rejected the same way as null, because a decision with no rows
			// could never evaluate to true.
			if (checkStates == null || checkStates.Count == 0)
				throw new ArgumentNullException("checkStates");

			if (sensors == null)
				throw new ArgumentNullException("sensors");
			if (positiveValues == null)
				throw new ArgumentNullException("positiveValues");
			if (sensorNames == null)
				throw new ArgumentNullException("sensorNames");
			if (sensorNames.Count != positiveValues.Count)
				throw new ArgumentException("The number of sensors and their positive values differ", "positiveValues");

			ClearSensors();
			for (int i = 0; i < sensorNames.Count; i++)
			{
				// A name missing from the table, or mapped to something that is not an ISensor,
				// leaves a null Sensor. ReadInputs skips it, so its bit reads as off.
				ISensor sensor = sensors[sensorNames[i]] as ISensor;
				m_Sensors.Add(new SensorData(sensor, sensorNames[i], positiveValues[i]));
			}

			m_FilterStates = filterStates;
			m_FilterMasks = filterMasks;
			m_CheckStates = checkStates;
			m_CheckMasks = checkMasks;

			// register actors
			if (actors != null && actors.Count > 0)
				m_Actors.AddRange(actors);


			if (active)
			{
				// set initial values of the calculation parts
				m_LastInputs = ReadInputs();


				// recalculate the decision state
				RecalculateLastOutput();


				// compute actor outputs
				UpdateActors(m_LastOutput);


				// and finally register at the sensors
				((IDecisionActive) this).Active = true;
			}
		}


		/// <summary>
		/// Holds information about a sensor used by this decision state calculator.
		/// </summary>
		/// <remarks>
		/// Note that the sensor instance may be null while the sensor name is still set.
		/// This pattern is used to allow decision objects' filling prior to full
		/// system knowledge availability; an instance that wants to be connected
		/// to sensor changes then should have all decision objects set-up and
		/// update the sensors only at the very end.  To do that, set <see cref="m_Active"/>
		/// to false, fetch all sensor instances from the sensors collection and
		/// re-add the sensors with updated states.
		/// </remarks>
		private class SensorData
		{
			public ISensor Sensor;
			public string SensorName
			{
				get { return m_Name;}
			}
			private readonly string m_Name;
			/// <summary>
			/// Passed to the sensor on each read and on registration; the sensor decides from these
			/// what counts as on.
			/// </summary>
			public readonly object[] PositiveValues;


			public SensorData(ISensor sensor, string name, object[] positivevalues)
			{
				Sensor = sensor;
				m_Name = name;
				PositiveValues = positivevalues;
			}
		}

		/// <summary>
		/// Index i in this list is sensor number i+1 of the XML and bit i of every state, mask and
		/// input field.
		/// </summary>
		private readonly IList<SensorData> m_Sensors = new List<SensorData>(8);
		private readonly List<IActor> m_Actors = new List<IActor>();
		private bool m_Active;
		private IList<int> m_FilterStates;
		private IList<int> m_FilterMasks;
		private IList<int> m_CheckStates;
		private IList<int> m_CheckMasks;
		private int m_LastInputs;
		private bool m_LastOutput;
		/// <summary>
		/// Both timestamps start at construction time, so older sensor times never move them back.
		/// </summary>
		private DateTime m_SensorTimestamp = DateTime.UtcNow;
		private DateTime m_Timestamp = DateTime.UtcNow;


		/// <summary>
		/// Always up-to-date time stamp.
		/// </summary>
		public DateTime Timestamp
		{
			get { return m_Timestamp; }
		}


		private EventHandler<DecisionChangedEventArgs> m_DecisionChanged;

		///<summary>
		/// Gets the actors of the decision.
		///</summary>
		public IList Actors
		{
			// A read-only view over the live list, so later adds and removes show through it.
			get { return m_Actors.AsReadOnly(); }
		}

		/// <summary>
		/// One bit per sensor index, so a decision can use at most 16 sensors; any index from 16 up
		/// fails the lookup in SetSensorState with an IndexOutOfRangeException.
		/// </summary>
		private static readonly int[] s_Bits = { 1, 2, 4, 8, 16, 32, 64, 128, 256, 512, 1024, 2048, 4096, 8192, 16384, 32768 };
	}

	/// <summary>
	/// Invalid operation with or incomplete setting of the DecisionTable.
	/// </summary>
	[PublicUse]
    public class DecisionTableException : Exception
	{
		/// <summary>
		/// Creates a new exception.
		/// </summary>
		public DecisionTableException() {
		}

	    /// <summary>
	    /// Creates a new exception.
	    /// </summary>
	    public DecisionTableException(string message) : base(message) {
		}

	    /// <summary>
	    /// Creates a new exception.
	    /// </summary>
	    public DecisionTableException(string message, Exception innerException) : base(message, innerException) {
		}

	    /// <summary>
	    /// Deserializes the exception object.
	    /// </summary>
	    protected DecisionTableException(System.Runtime.Serialization.SerializationInfo info,
			System.Runtime.Serialization.StreamingContext context) : base(info, context) {
		}
	}
}
