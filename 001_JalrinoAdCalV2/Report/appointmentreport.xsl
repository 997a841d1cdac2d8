<?xml version="1.0" encoding="UTF-8"?>
<xsl:stylesheet version="1.0" xmlns:xsl="http://www.w3.org/1999/XSL/Transform">
  <xsl:output method="html"/>
  <xsl:template match="/appointmentreport">
    <html>
      <head><meta http-equiv="Content-Type" content="text/html; charset=utf-8"/><title>Appointments for <xsl:value-of select="@resourcename"/></title></head>
      <body>
        <h2>Appointments for <xsl:value-of select="@resourcename"/>, <xsl:value-of select="@month"/><xsl:text> </xsl:text><xsl:value-of select="@year"/></h2>
        <p>Appointments: <xsl:value-of select="@total"/></p>
        <xsl:for-each select="date">
          <h3><xsl:value-of select="@value"/></h3>
          <table border="1" cellspacing="0" cellpadding="3">
            <tr><th>Time</th><th>Service</th><th>Customer</th><th>Mobile</th><th>Phone</th><th>Comments</th></tr>
            <xsl:for-each select="appointment">
              <tr>
                <td><xsl:value-of select="@time"/></td>
                <td><xsl:value-of select="@treatment"/></td>
                <td><xsl:value-of select="@customername"/></td>
                <td><xsl:value-of select="@customermobile"/></td>
                <td><xsl:value-of select="@customerphone"/></td>
                <td><xsl:value-of select="@comments"/></td>
              </tr>
            </xsl:for-each>
          </table>
        </xsl:for-each>
      </body>
    </html>
  </xsl:template>
</xsl:stylesheet>
