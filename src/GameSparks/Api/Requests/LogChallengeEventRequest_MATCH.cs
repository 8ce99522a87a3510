/*
 * Builds a LogChallengeEventRequest fixed to the event key MATCH and tied to one challenge
 * instance. Each setter adds one named field to the inherited request object and returns the same
 * instance, so calls can be chained. BuildResponse turns the reply into a
 * LogChallengeEventResponse.
 */
using GameSparks.Core;
using GameSparks.Api.Requests;
using GameSparks.Api.Responses;
using GameSparks.Api.Messages;

namespace GameSparks.Api.Requests{
	public class LogChallengeEventRequest_MATCH : GSTypedRequest<LogChallengeEventRequest_MATCH,LogChallengeEventResponse>
	{
		public LogChallengeEventRequest_MATCH() : base("LogChallengeEventRequest")
		{
			// The event key is set once here, so every instance logs MATCH and the setters only
			// add its attributes.
			request.AddString("eventKey", "MATCH");
		}

		/// <summary>
		/// Takes the raw reply object and wraps it, giving callers the typed challenge-event
		/// response.
		/// </summary>
		override protected GSTypedResponse BuildResponse(GSObject response)
		{
			return new LogChallengeEventResponse(response);
		}

		/// <summary>
		/// Names the challenge instance that the event is logged against.
		/// </summary>
		public LogChallengeEventRequest_MATCH SetChallengeInstanceId(string challengeInstanceId)
		{
			request.AddString("challengeInstanceId", challengeInstanceId);
			return this;
		}
			
		public LogChallengeEventRequest_MATCH Set_lvl( long value )
		{
			request.AddNumber("lvl", value);
			return this;
		}
			
		public LogChallengeEventRequest_MATCH Set_score( long value )
		{
			request.AddNumber("score", value);
			return this;
		}
			
		public LogChallengeEventRequest_MATCH Set_start( string value )
		{
			request.AddString("start", value);
			return this;
		}
			
		public LogChallengeEventRequest_MATCH Set_end( string value )
		{
			request.AddString("end", value);
			return this;
		}

		/// <summary>
		/// destroyed and skipped take GSData and are added as nested objects, not as numbers or
		/// strings.
		/// </summary>
		public LogChallengeEventRequest_MATCH Set_destroyed( GSData value )
		{
			request.AddObject("destroyed", value);
			return this;
		}

		public LogChallengeEventRequest_MATCH Set_skipped( GSData value )
		{
			request.AddObject("skipped", value);
			return this;
		}
	}
}
