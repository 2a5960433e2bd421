using System;

namespace Calsarix.Library.Navigation
{
  /// <summary>
  /// Checks NMEA sentences by checksum and raises PositionReceived for each usable $GPRMC sentence.
  /// </summary>
  public class NmeaInterpreter
  {
    public event PositionEventHandler PositionReceived;

    public string[] GetWords(string sentence)
    {
      // Split on Comma (,)
      return sentence.Split(new[] { ',' });
    }

    /// <summary>
    /// Parse Position data received from a NMEASentence
    /// </summary>
    /// <param name="sentence">Sentence we are parsing</param>
    /// <returns>true if the parsing of the sentence was successful (checksum is ok)</returns>
    public bool Parse(string sentence)
    {
      // A checksum mismatch rejects the sentence before any field is read.
      if (!IsValid(sentence))
        return false;

      switch (GetWords(sentence)[0])
      {
        case "$GPRMC":
          return ParseGPRMC(sentence);
        case "$GPGSV":
          break;
      }

      return false;
    }

    public bool ParseGPRMC(string sentence)
    {
      string[] words = GetWords(sentence);

      // Test if sentence is empty - do nothing if it is
      if (string.IsNullOrEmpty(words[3]) || string.IsNullOrEmpty(words[4]) || string.IsNullOrEmpty(words[5]) || string.IsNullOrEmpty(words[6]))
        return false;

      // Format as DDD°MM.MMM' followed by the hemisphere
      string latitude = string.Format("{0}°{1}'{2}", words[3].Substring(0, 2), words[3].Substring(2), words[4]);
      // Longitude carries three degree digits where latitude carries two, so "01122.50" becomes
      // "011°22.50'E".
      string longitude = string.Format("{0}°{1}'{2}", words[5].Substring(0, 3), words[5].Substring(3), words[6]);

      // Convert the words to their GPS coordinate format
      float lat = CoordinateConverter.ToDecimalDegrees(latitude);
      float lon = CoordinateConverter.ToDecimalDegrees(longitude);

      DateTime time = DateTime.Now;
      if (!string.IsNullOrEmpty(words[1]))
      {
        int hour = int.Parse(words[1].Substring(0, 2));
        int minute = int.Parse(words[1].Substring(2, 2));
        int second = int.Parse(words[1].Substring(4, 2));

        int milliseconds = 0;
        // The field is hhmmss.sss; digits after the dot are padded to milliseconds, so "123519.5"
        // gives 500.
        if (words[1].Length > 7)
          milliseconds = int.Parse(words[1].Substring(7).PadRight(3, '0'));

        // The date is today's UTC date, not one from the sentence. The built value has Unspecified
        // kind, which ToLocalTime treats as UTC.
        DateTime currentTime = DateTime.Now.ToUniversalTime();
        time = new DateTime(currentTime.Year, currentTime.Month, currentTime.Day, hour, minute, second, milliseconds);
      }
      // Call the event to pass Longitude and Latitude 
      OnPositionReceived(new PositionEventArgs(lat, lon, time.ToLocalTime()));

      return true;
    }

    /// <summary>
    /// Calculate checksum from the NMEA sentence
    /// </summary>
    /// <param name="sentence">NMEA sentence string</param>
    /// <returns>Hexadecimal value of the checksum</returns>
    public string GetChecksum(string sentence)
    {
      // XOR of every character between '$' and '*'; since XOR with 0 leaves a value unchanged, the
      // first-value branch gives the same result.
      int checksum = 0;

      // Start with first Item
      foreach (char c in sentence)
      {
        switch (c)
        {
          case '$': // Ignore the dollar sign
            break;
          case '*': // Stop processing before the asterisk
            return checksum.ToString("X2");
          default:  // Is this the first value for the checksum?
            if (checksum == 0)
              checksum = Convert.ToByte(c);
            else // Nope, XOR the checksum byte with the current value
              checksum = checksum ^ Convert.ToByte(c);
            break;
        }
      }
      // Return the checksum formatted as a two-character hexadecimal
      return checksum.ToString("X2");
    }

    public bool IsValid(string sentence)
    {
      // The text after '*' must equal the two uppercase hex digits exactly, so trailing line
      // breaks or lowercase digits fail.
      return sentence.Substring(sentence.IndexOf("*") + 1) == GetChecksum(sentence);
    }

    protected virtual void OnPositionReceived(PositionEventArgs e)
    {
      // Copying the delegate keeps a concurrent unsubscribe from nulling it between the check and
      // the call.
      var handler = PositionReceived;
      if (handler != null)
        handler(this, e);
    }
  }


}
