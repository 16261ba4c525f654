<?xml version="1.0" encoding="utf-8"?>
<!-- Alfa's archive of offers (the site action; a table of rows "nabidka" as in its list) into ProFi's results -->
<xsl:stylesheet version="1.0" xmlns:xsl="http://www.w3.org/1999/XSL/Transform">
  <xsl:output method="xml" encoding="utf-8" indent="yes"/>
  <xsl:template match="/">
    <ProFiData>
      <Results>
        <xsl:for-each select="//tr[@class='nabidka']">
          <Result URL="{td[@class='pozice']/a/@href}" Name="{normalize-space(td[@class='pozice']/a)}"
                  Company="{td[@class='firma']}" Location="{td[@class='misto']}" Date="{td[@class='datum']}"
                  Cena="{td[@class='plat']}" Detail="{td[@class='popis']}" Requirements="{td[@class='pozadavky']}"
                  Bonus="{td[@class='bonus']}"/>
        </xsl:for-each>
      </Results>
    </ProFiData>
  </xsl:template>
</xsl:stylesheet>
