/*
 * Builds a plain LogEventRequest for the event key MATCH, with no challenge instance. The
 * constructor fixes the key, each setter adds one field and returns this for chaining, and
 * BuildResponse wraps the reply in a LogEventResponse.
 */
using GameSparks.Core;
using GameSparks.Api.Requests;
using GameSparks.Api.Responses;
using GameSparks.Api.Messages;

namespace GameSparks.Api.Requests{
	public class LogEventRequest_MATCH : GSTypedRequest<LogEventRequest_MATCH,LogEventResponse>
	{
		public LogEventRequest_MATCH() : base("LogEventRequest")
		{
			// Set here rather than by a setter, so no instance can be sent without the MATCH key.
			request.AddString("eventKey", "MATCH");
		}

		override protected GSTypedResponse BuildResponse(GSObject response)
		{
			return new LogEventResponse(response);
		}

		/// <summary>
		/// lvl and score are added as numbers, while start and end are added as strings.
		/// </summary>
		public LogEventRequest_MATCH Set_lvl( long value )
		{
			request.AddNumber("lvl", value);
			return this;
		}
			
		public LogEventRequest_MATCH Set_score( long value )
		{
			request.AddNumber("score", value);
			return this;
		}
			
		public LogEventRequest_MATCH Set_start( string value )
		{
			request.AddString("start", value);
			return this;
		}
			
		public LogEventRequest_MATCH Set_end( string value )
		{
			request.AddString("end", value);
			return this;
		}

		/// <summary>
		/// The GSData value is added as a nested object under its key.
		/// </summary>
		public LogEventRequest_MATCH Set_destroyed( GSData value )
		{
			request.AddObject("destroyed", value);
			return this;
		}

		public LogEventRequest_MATCH Set_skipped( GSData value )
		{
			request.AddObject("skipped", value);
			return this;
		}
	}
}
