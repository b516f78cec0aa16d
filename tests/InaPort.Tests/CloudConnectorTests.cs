/*
 * Checks that connector settings and OAuth tokens survive a round trip through XML. Each test
 * fills a connector, and SaveAndLoad writes it into a fresh document. It then loads the document
 * into a new instance of the same type and checks that no "secret-" value appears in plain text.
 * The test then compares the loaded fields with the ones it set.
 */
using System;
using System.Xml;
using com.peltatec.inaport.db.connectors;
using com.peltatec.IP_Sfdc.Models;
using com.peltatec.utils.config;
using Xunit;

namespace InaPort.Tests
{
	public class CloudConnectorTests
	{
		/// <summary>
		/// The new() constraint lets one helper build an empty instance of whichever connector type
		/// was saved, so load fills a fresh object rather than the one that wrote the XML.
		/// </summary>
		private static T SaveAndLoad<T>(T con) where T : ConnectorBase, new()
		{
			ConfigBase.resetSaved();		// the save time keys the encryption, as when the program saves
			var doc = new XmlDocument();
			// The saved element has to become the document's root, because load reads it back
			// through DocumentElement.
			doc.AppendChild(con.save(doc, "connector"));
			var back = new T();
			back.load(doc.DocumentElement);
			Assert.DoesNotContain("secret-", doc.OuterXml);	// secrets are written encrypted
			return back;
		}

		[Fact]
		public void SfdcLoginSettingsAndTokenComeBackFromXml()
		{
			var con = new ConnectorSfdc();
			Assert.Equal("", con.Tok_Access);			// no token: SfdcPhysDb refuses a token login
			con.UseSandbox = true;
			Assert.Equal(ConnectorSfdc.URL_SANDBOX, con.getURL());
			// An explicit server name wins over the sandbox URL: after loading, getURL returns
			// this address while UseSandbox still reads true.
			con.setBaseServerName("http://127.0.0.1:8701");
			con.ConsumerKey = "key1";
			con.ConsumerSecret = "secret-c";
			con.SecurityToken = "secret-t";
			con.AuthType = OAth_Auth_Type.AuthToken;
			con.AuthToken = new AuthToken { AccessToken = "secret-a", RefreshToken = "secret-r", InstanceUrl = "http://127.0.0.1:8702" };

			ConnectorSfdc back = SaveAndLoad(con);

			Assert.Equal("http://127.0.0.1:8701", back.getURL());
			Assert.Equal("key1", back.ConsumerKey);
			Assert.Equal("secret-c", back.ConsumerSecret);
			Assert.Equal("secret-t", back.SecurityToken);
			Assert.True(back.UseSandbox);
			Assert.Equal(OAth_Auth_Type.AuthToken, back.AuthType);
			Assert.Equal("secret-a", back.Tok_Access);
			Assert.Equal("secret-r", back.AuthToken.RefreshToken);
			Assert.Equal("http://127.0.0.1:8702", back.AuthToken.InstanceUrl);
		}

		[Fact]
		public void HubspotRefreshedTokenComesBackFromXml()
		{
			var con = new ConnectorHubspot();
			Assert.Equal(ConnectorHubspot.URL_API, con.getURL());
			con.PortalId = "62515";
			con.OAuthCode = "secret-code";
			con.OAuthToken = "secret-access";
			con.OAuthRefresh = "secret-refresh";
			var expires = new DateTime(2026, 12, 14, 15, 30, 0);
			// The expiry is compared with Equal after loading, so the saved form has to keep the
			// time down to the second.
			con.OAuthExpires = expires;

			ConnectorHubspot back = SaveAndLoad(con);

			Assert.Equal("62515", back.PortalId);
			Assert.Equal("secret-code", back.OAuthCode);
			Assert.Equal("secret-access", back.OAuthToken);
			Assert.Equal("secret-refresh", back.OAuthRefresh);
			Assert.Equal(expires, back.OAuthExpires);
		}
	}
}
