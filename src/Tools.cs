using System;
using System.Runtime.Serialization.Formatters.Binary;
using System.Windows.Forms;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace SOLBEREX
{
    public class Msg
    {
        public User fromUser;
        public string mg="";
        public override bool Equals(object obj)
        {
      
            // Messages are equal when they come from the same user, whatever their text; anything
            // else falls back to the base comparison.
            if (obj is Msg)
            {
                Msg m = obj as Msg;
                return m.fromUser.Equals(this.fromUser);
            }
            return base.Equals(obj);
        }
    }
    public class Tools
    {
 
    }
  
}
