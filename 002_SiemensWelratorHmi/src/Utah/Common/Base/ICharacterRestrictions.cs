using System;

namespace Siemens.Welrator.Hmi.Utah.Common.Base
{
    /// <summary>
    /// Gives the property grid the allowed input characters and the cached constraint attributes of
    /// properties.
    /// </summary>
    public interface ICharacterRestrictions
    {
        /// <summary>
        /// Method is used by winforms to determine the valid user input. Method returns a description of the
        /// user input constraints of a property (SerilaizableProperty) by using the
        /// user input constraints of the property (AdvancedUserInputConstraints(String pName,String value)
        /// or of the type the property can take (AdvancedUserInputConstraints(Type type)).
        /// </summary>
        /// <param name="propertyName">
        /// The property name of the SerializableProperty which is checked for user input constraints
        /// </param>
        /// <returns>
        /// This method returns an IAdvancedUserInputConstraints, which describes the constraints. If a
        /// null is returned by either of the three calls described above, this method also returns a
        /// null since it does not make sense to describe the constraints.
        ///
        /// If IAdvancedUserInputConstraints.IsValid returns true for a given character it will do so for
        /// another character only if the first character is not member of
        /// RegistUserInputConstraints. By inherting from UserInputConstraints much of this work
        /// is done the following way. If character characterInList is descriped by UserInputConstraints and
        /// character characterNotInList is no member of RegistUserInputConstraints then
        /// UserInputConstraints.IsValid(characterInList) || UserInputConstraints.IsValid(characterNotInList)
        /// is treated identically to UserInputConstraints.IsValid(characterInList).
        /// </returns>
        IUserInputConstraints GetAdvancedUserInputConstraints(string propertyName);

        /// <summary>
        /// Generic GetCachedAttribute
        /// </summary>
        /// <typeparam name="T">
        /// The Type if the CachedAttribute (must extend Attribute). If this type is no IConstrainAttribue also null is returned.
        /// </typeparam>
        /// <param name="propertyName">
        /// The property whichs user input constraint should be determined
        /// </param>
        /// <returns>
        /// returns the user input constraint
        /// </returns>
        T GetCachedAttribute<T>(string propertyName) where T : Attribute;

        /// <summary>
        /// Generic GetCachedAttribute
        /// </summary>
        /// <typeparam name="T">
        /// The Type if the CachedAttribute (must extend Attribute). If this type is no IConstrainAttribue also null is returned.
        /// </typeparam>
        /// <param name="proxyType">Type you want the value of</param>
        /// <param name="propertyName">The memberName you want the value of</param>
        /// <returns>
        /// returns the user input constraint
        /// </returns>
        T GetCachedAttribute<T>(Type proxyType,String propertyName) where T : Attribute;

        /// <summary>
        /// Generic GetCachedAttribute
        /// </summary>
        /// <typeparam name="T">
        /// The Type if the CachedAttribute (must extend Attribute). If this type is no IConstrainAttribue also null is returned.
        /// </typeparam>
        /// <param name="manager">an IHmiObjects</param>
        /// <param name="device">the device the proxy type relates to</param>
        /// <param name="proxyType">Type you want the value of</param>
        /// <param name="propertyName">The memberName you want the value of</param>
        /// <returns>
        /// returns the user input constraint
        /// </returns>
        T GetCachedAttribute<T>(IHmiObjects manager, IHmiObject device, Type proxyType, String propertyName) where T : Attribute;
    }
}
