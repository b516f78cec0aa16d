using System;
using System.Collections;

namespace com.peltatec.inaport.db.goldmine
{
	/// <summary>
	/// The automated processes (tracks) of the GoldMine system, read once from its TRACKS table:
	/// a row of RECTYPE 'T' is a track (TRACK = code, REF = description, OPTIONS), a row of
	/// RECTYPE 'E' one of its events (EVENT = id, REF, TRIGGER = trigger code, NEXTACTN), in
	/// the order of their SEQUENCE.
	/// </summary>
	public class GMTracks
	{
		private static GMTracks s_tracks;
		private Hashtable m_tracks = new Hashtable();

		private GMTracks(GMPhysDB physDB)
		{
			string[][] rows = physDB.query("SELECT rectype, track, event, ref, options, trigger, nextactn FROM tracks ORDER BY track, sequence");
			foreach (string[] row in rows)
			{
				string code = row[1].Trim();
				if (row[0].Trim().Equals("T"))
				{
					m_tracks[code] = new GMTrack(code, row[3].Trim(), row[4].Trim());
				}
				else if (row[0].Trim().Equals("E"))
				{
					GMTrack track = (GMTrack)m_tracks[code];
					if (track != null)
						track.addEvent(new GMTrackEvent(row[2].Trim(), row[3].Trim(), row[5].Trim(), row[6].Trim()));
				}
			}
		}

		public static GMTracks getGMTracks(GMPhysDB physDB)
		{
			if (s_tracks == null)
				s_tracks = new GMTracks(physDB);
			return s_tracks;
		}

		/// <summary>
		/// The track with the code; null when there is none.
		/// </summary>
		public GMTrack getTrack(string code)
		{
			return (GMTrack)m_tracks[code];
		}
	}

	public class GMTrack
	{
		private string m_id;
		private string m_desc;
		private string m_opt1;
		private ArrayList m_events = new ArrayList();

		public GMTrack(string id, string desc, string opt1)
		{
			m_id = id;
			m_desc = desc;
			m_opt1 = opt1;
		}

		internal void addEvent(GMTrackEvent ev)
		{
			m_events.Add(ev);
		}

		public string getId()
		{
			return m_id;
		}

		public string getDesc()
		{
			return m_desc;
		}

		public string getOpt1()
		{
			return m_opt1;
		}

		/// <summary>
		/// The first event of the track; null when it has none.
		/// </summary>
		public GMTrackEvent getFirstEvent()
		{
			return m_events.Count == 0 ? null : (GMTrackEvent)m_events[0];
		}

		/// <summary>
		/// The event with the id; null when the track has none.
		/// </summary>
		public GMTrackEvent getEvent(string eventId)
		{
			foreach (GMTrackEvent ev in m_events)
			{
				if (ev.getId().Equals(eventId))
					return ev;
			}
			return null;
		}
	}

	public class GMTrackEvent
	{
		private string m_id;
		private string m_desc;
		private string m_triggerCode;
		private string m_nextActn;

		public GMTrackEvent(string id, string desc, string triggerCode, string nextActn)
		{
			m_id = id;
			m_desc = desc;
			m_triggerCode = triggerCode;
			m_nextActn = nextActn;
		}

		public string getId()
		{
			return m_id;
		}

		public string getDesc()
		{
			return m_desc;
		}

		public string getTriggerCode()
		{
			return m_triggerCode;
		}

		public string getNextActn()
		{
			return m_nextActn;
		}
	}
}
