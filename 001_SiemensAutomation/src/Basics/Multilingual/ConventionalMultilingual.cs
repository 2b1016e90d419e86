namespace Siemens.Automation.Basics.Multilingual
{
   /// <summary>
   /// Like the <see cref="PrimeConventionalMultilingual"/>, but not serializable
   /// </summary>
   internal abstract class ConventionalMultilingual : MultilingualBase
   {
      /// <summary>
      /// Once set it is never cleared; a text only changes from cached to continuously rebuilt.
      /// </summary>
      private bool m_ContinuousValueUpdate;

      /// <summary>
      /// Gets whether the value has to be rebuilt on every call.
      /// </summary>
      /// <value><c>true</c> if the value is updated continuously.</value>
      protected internal override bool ContinuousValueUpdate
      {
         get { return m_ContinuousValueUpdate; }
      }

      protected void SetContinuousValueUpdate()
      {
         m_ContinuousValueUpdate = true;
      }
      protected ConventionalMultilingual()
      {
      }

      /// <summary>
      /// Wraps a fixed string as a prime text without parameters and without dynamic updates.
      /// </summary>
      public static implicit operator ConventionalMultilingual(string fixedString)
      {
         return new PrimeConventionalMultilingual(null, false, new StringBased(fixedString));
      }
   }
}
