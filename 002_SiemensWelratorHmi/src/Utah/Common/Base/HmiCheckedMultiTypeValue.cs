using System;

namespace Siemens.Welrator.Hmi.Utah.Common.Base {
    /// <summary>An immutable object representing dynamic type and value</summary>
    public struct HmiCheckedMultiTypeValue : IEquatable<HmiCheckedMultiTypeValue> {

        #region Members

        private readonly Type m_Type;
        private readonly object m_Value;

        #endregion

        #region Constructors

        /// <summary>Creates a new HmiCheckedMultiTypeValue instance</summary>
        /// <param name="type">The type</param>
        /// <param name="value">The value</param>
        public HmiCheckedMultiTypeValue(Type type, object value) {
            // Neither argument is checked, so both may be null, as in
            // default(HmiCheckedMultiTypeValue).
            this.m_Type = type;
            this.m_Value = value;
        }

        #endregion

        #region Properties

        /// <summary>The type</summary>
        public Type Type {
            get {
                return this.m_Type;
            }
        }

        /// <summary>The value</summary>
        public object Value {
            get {
                return this.m_Value;
            }
        }

        #endregion

        #region Methods

        ///<summary>
        ///Compares this instance to another object for equality.
        ///</summary>
        ///
        ///<returns>
        ///true if this instance is equal to the other object, false otherwise
        ///</returns>
        ///<param name="obj">The other object to compare to this instance.</param>
        public override bool Equals(object obj) {
            // Also false for null, so Equals(null) returns false instead of throwing.
            if(!(obj is HmiCheckedMultiTypeValue)) {
                return false;
            }
            // Equals(HmiCheckedMultiTypeValue) is implemented explicitly, so it is reached only
            // through this interface cast, which boxes the struct.
            return ((IEquatable<HmiCheckedMultiTypeValue>)this).Equals((HmiCheckedMultiTypeValue)obj);
        }

        #endregion

        #region Operators

        /// <summary>Compares two multivalues for equality</summary>
        /// <param name="multiValue1">A multivalue</param>
        /// <param name="multiValue2">A multivalue</param>
        /// <returns>true if the multivalues are equal, false otherwise</returns>
        public static bool operator ==(HmiCheckedMultiTypeValue multiValue1, HmiCheckedMultiTypeValue multiValue2) {
            // Type's own != operator applies here, so two null types count as equal.
            if(multiValue1.Type != multiValue2.Type) {
                return false;
            }

            if(!object.Equals(multiValue1.Value, multiValue2.Value)) {
                return false;
            }
            return true;
        }

        /// <summary>Compares two multivalues for inequality</summary>
        /// <param name="multiValue1">A multivalue</param>
        /// <param name="multiValue2">A multivalue</param>
        /// <returns>true if the multivalues are not equal, false otherwise</returns>
        public static bool operator !=(HmiCheckedMultiTypeValue multiValue1, HmiCheckedMultiTypeValue multiValue2) {
            return !(multiValue1 == multiValue2);
        }

        bool IEquatable<HmiCheckedMultiTypeValue>.Equals(HmiCheckedMultiTypeValue other) {
            // Routes to == so Equals and the operators always give the same answer.
            return other == this;
        }

        #endregion

        #region Overrides

        /// <summary>
        /// Returns the hash code for this instance.
        /// </summary>
        /// <returns>A 32-bit signed integer that is the hash code for this instance.</returns>
        public override int GetHashCode() {
            // Starts at -1 and adds each non-null part's hash, e.g. Type hash 10 and Value hash 7
            // give 16.
            Int32 hashCode = -1;

            if(this.Type != null)
                hashCode += this.Type.GetHashCode();

            if(this.Value != null)
                hashCode += this.Value.GetHashCode();

            // Still -1 when both parts are null or their hashes sum to zero, e.g. 3 and -3; then
            // the struct's default hash is used.
            if(hashCode == -1)
                return base.GetHashCode();

            return hashCode;
        }

        #endregion
    }
}
