/*
 * Builds the text of an anonymous JavaScript function from a parameter list and a body, and can
 * derive a handler whose body has extra code placed before another handler's body.
 */
using System.Linq;
using System.Text;

namespace Garvilor.Dnn.JQuery
{
	public class ClientEventHandler
	{
		private string _signature;
		private string _functionBody;

		private string Signature
		{
			set { _signature = value; }
			get { return _signature; }
		}

		public string FunctionBody
		{
			private set { _functionBody = value; }
			get { return _functionBody; }
		}

		public ClientEventHandler(string signature, string functionBody)
		{
			Signature = signature;
			FunctionBody = functionBody;
		}

		/// <summary>
		/// Keeps the base handler's parameters; for example, prependBody "a();" and base body
		/// "b();" give body "a();b();".
		/// </summary>
		public ClientEventHandler(ClientEventHandler baseHandler, string prependBody)
		{
			Signature = baseHandler.Signature;
			FunctionBody = prependBody + baseHandler.FunctionBody;
		}

		/// <summary>
		/// Signature "e" with body "return false;" gives "function(e){return false;}".
		/// </summary>
		public override string ToString()
		{
			StringBuilder retVal = new StringBuilder();
			retVal.Append("function(");
			retVal.Append(Signature);
			retVal.Append("){");
			retVal.Append(FunctionBody);
			retVal.Append("}");
			return retVal.ToString();
		}
	}
}
