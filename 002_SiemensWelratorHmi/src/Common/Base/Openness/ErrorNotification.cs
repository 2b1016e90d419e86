/*
 * Keeps separate lists of error and warning texts and can join the errors into one bulleted
 * string. Both lists stay null until a caller assigns them.
 */
using System.Collections.Generic;
using System.Text;

namespace Siemens.Welrator.Hmi.Common.Base.Openness
{
  public class ErrorNotification
  {
    private IList<string> errors;
    private IList<string> warning;

    public ErrorNotification()
    {
    }

    public IList<string> Errors
    {
        get { return errors; }
        set { errors = value; }
    }

    public IList<string> Warnings
    {
        get { return warning; }
        set { warning = value; }
    }

    /// <summary>
    /// With no error list set, returns an empty string. Otherwise each error becomes a line like
    /// "-Tag missing" followed by a newline.
    /// </summary>
    public string GetErrorMessage()
    {
        if (errors == null)
        {
            return string.Empty;
        }
        StringBuilder sb = new StringBuilder();
        foreach (string error in errors)
        {
            sb.Append("-");
            sb.AppendLine(error);
        }
        return sb.ToString();
    }
  }
}
