<?xml version="1.0" encoding="utf-8"?>
<!-- Beta's result list (blocks "inzerat") into ProFi's results -->
<xsl:stylesheet version="1.0" xmlns:xsl="http://www.w3.org/1999/XSL/Transform">
  <xsl:output method="xml" encoding="utf-8" indent="yes"/>
  <xsl:template match="/">
    <ProFiData>
      <Results>
        <xsl:for-each select="//div[@class='inzerat']">
          <Result URL="{h2/a/@href}" Name="{normalize-space(h2/a)}"
                  Company="{p[@class='zamestnavatel']}" Location="{p[@class='lokalita']}" Date="{p[@class='vlozeno']}"
                  Cena="{p[@class='mzda']}" Detail="{p[@class='text']}" Requirements="{p[@class='pozadujeme']}"
                  Bonus="{p[@class='nabizime']}"/>
        </xsl:for-each>
      </Results>
    </ProFiData>
  </xsl:template>
</xsl:stylesheet>
