<?xml version="1.0" encoding="UTF-8"?>
<xsl:stylesheet version="1.0" xmlns:xsl="http://www.w3.org/1999/XSL/Transform">
  <xsl:output method="html"/>
  <xsl:template match="/messagereport">
    <html>
      <head><meta http-equiv="Content-Type" content="text/html; charset=utf-8"/><title>SMS-rapport</title></head>
      <body>
        <h2>SMS-rapport, <xsl:value-of select="@month"/><xsl:text> </xsl:text><xsl:value-of select="@year"/></h2>
        <p>Skickade meddelanden: <xsl:value-of select="@total"/></p>
        <table border="1" cellspacing="0" cellpadding="3">
          <tr><th>Resurs</th><th>Meddelanden</th><th>Andel</th></tr>
          <xsl:for-each select="resource">
            <tr>
              <td><xsl:value-of select="@name"/></td>
              <td><xsl:value-of select="@smscount"/></td>
              <td><xsl:value-of select="format-number(translate(@percentoftot, ',', '.') * 100, '0')"/> %</td>
            </tr>
          </xsl:for-each>
        </table>
      </body>
    </html>
  </xsl:template>
</xsl:stylesheet>
